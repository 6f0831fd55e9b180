using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public static class XMLOp {

	// the list is written as <ArrayOfTypeName> with one element an item
	public static List<T> DeserializeListFromString<T> (string xml) {

		// Malformed XML throws InvalidOperationException; a new serializer is built on each call.
		return (List<T>)new XmlSerializer (typeof(List<T>)).Deserialize (new StringReader (xml));
	}
}
