using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml;

// a level is read from Resources/Level<number>: its roads, one after the other, and their lanes, tiles and coins
public class Level {

	public List<RoadGroup> RoadGroups = new List<RoadGroup>();
	public List<Waypoint> Waypoints = new List<Waypoint>();
	public List<Waypoint> WaypointsCopy;
	public List<Vector3> Coins = new List<Vector3>();
	public int TileArraySize;
	public int Lanes;
	public float LaneWidth;

	/// <summary>
	/// This throws when the resource or a required attribute is missing or cannot be parsed.
	/// </summary>
	public static Level Load (int number) {

		XmlDocument xml = new XmlDocument ();
		xml.LoadXml (Resources.Load<TextAsset> ("Level" + number).text);
		XmlElement root = xml.DocumentElement;

		Level level = new Level ();
		level.Lanes = int.Parse (root.GetAttribute ("Lanes"));
		level.LaneWidth = float.Parse (root.GetAttribute ("LaneWidth"), CultureInfo.InvariantCulture);
		float tileLength = float.Parse (root.GetAttribute ("TileLength"), CultureInfo.InvariantCulture);
		float spawnSpacing = float.Parse (root.GetAttribute ("SpawnSpacing"), CultureInfo.InvariantCulture);
		float coinSpacing = float.Parse (root.GetAttribute ("CoinSpacing"), CultureInfo.InvariantCulture);

		Vector3 start = Vector3.zero;
		// The first coin sits one spacing past the start.
		float heading = 0, coinDistance = coinSpacing;
		int coinCount = 0;

		foreach(XmlElement groupNode in root.GetElementsByTagName ("RoadGroup")) {

			RoadGroup group = new RoadGroup ();
			level.RoadGroups.Add (group);

			foreach(XmlElement roadNode in groupNode.GetElementsByTagName ("Road")) {

				Road road = new Road { Start = start, Heading = heading, Length = float.Parse (roadNode.GetAttribute ("Length"), CultureInfo.InvariantCulture), Turn = float.Parse (roadNode.GetAttribute ("Turn"), CultureInfo.InvariantCulture) };
				group.Roads.Add (road);

				// tiles cover the road one after the other, each placed at its middle
				for(float s = 0; s < road.Length - 1f; s += tileLength) {

					float end = Mathf.Min (s + tileLength, road.Length);
					Vector3 middle = road.PointAt ((s + end) / 2f, 0);
					road.Tiles.Add (new Tile { PrefabIndex = road.Turn == 0 ? 0 : 1, Position = middle, MidPoint = middle, StartPoint = road.PointAt (s, 0), EndPoint = road.PointAt (end, 0),
						Rotation = Quaternion.Euler (0, road.HeadingAt ((s + end) / 2f), 0) });
				}
				level.TileArraySize += road.Tiles.Count;

				// each lane of the road is a waypoint, the lanes of the next road carry on from it
				for(int lane = 0; lane < level.Lanes; lane++) {

					// Offsets are centred on the middle; 3 lanes of width 2 give -2, 0 and 2.
					Waypoint waypoint = new Waypoint (level.Waypoints.Count, road, lane, (lane - (level.Lanes - 1) / 2f) * level.LaneWidth);
					// Odd lanes start spawning at 1.5 spacings and even lanes at 1, so the lanes
					// are staggered.
					for(float d = spawnSpacing * (1 + lane % 2 * 0.5f); d < waypoint.TotalPathLength; d += spawnSpacing) {

						waypoint.aiCarSpawnDistances.Add (d);
					}
					// Each road adds Lanes waypoints, so index Count - Lanes is the same lane on
					// the previous road, even across groups.
					if(level.Waypoints.Count >= level.Lanes) {

						level.Waypoints[level.Waypoints.Count - level.Lanes].Next = waypoint;
					}
					level.Waypoints.Add (waypoint);
				}

				// coins line up along the road, moving one lane over each time
				for(; coinDistance < road.Length; coinDistance += coinSpacing, coinCount++) {

					// The lane cycles with coinCount across roads; with 3 lanes a coin sits at
					// (coinCount % 3 - 1) × LaneWidth.
					level.Coins.Add (road.PointAt (coinDistance, (coinCount % level.Lanes - (level.Lanes - 1) / 2f) * level.LaneWidth) + Vector3.up);
				}
				// The leftover distance carries into the next road, so coin spacing stays even
				// across joins.
				coinDistance -= road.Length;

				start = road.PointAt (road.Length, 0);
				heading += road.Turn;
			}
		}

		level.WaypointsCopy = level.Waypoints.ToList ();
		return level;
	}
}

public class RoadGroup {

	public List<Road> Roads = new List<Road>();
}

// a straight or evenly bending stretch of road; Turn is how many degrees it turns to the right
public class Road {

	public Vector3 Start;
	public float Heading, Length, Turn;
	public List<Tile> Tiles = new List<Tile>();

	public float HeadingAt (float distance) {

		// The heading changes linearly along the road and is held at its end values outside it.
		return Heading + Turn * Mathf.Clamp (distance, 0, Length) / Length;
	}

	public static Vector3 Forward (float heading) {

		return Quaternion.Euler (0, heading, 0) * Vector3.forward;
	}

	// a point of the road at a distance along its middle and an offset to its right; past the ends the road goes straight on
	public Vector3 PointAt (float distance, float offset) {

		float along = Mathf.Clamp (distance, 0, Length);
		Vector3 point = Start + Forward (Heading) * along;

		if(Turn != 0) {

			// The radius is Length over the turn in radians: Length 50 with Turn 90 gives about
			// 31.8. A negative Turn gives a negative radius and bends the road left.
			float radius = Length / (Turn * Mathf.Deg2Rad), a = Heading * Mathf.Deg2Rad, b = HeadingAt (along) * Mathf.Deg2Rad;
			point = Start + new Vector3 (Mathf.Cos (a) - Mathf.Cos (b), 0, Mathf.Sin (b) - Mathf.Sin (a)) * radius;
		}

		float heading = HeadingAt (distance);
		// Past the ends, the point goes straight on along the end heading; the offset is measured
		// perpendicular to the right.
		return point + Forward (heading) * (distance - along) + Quaternion.Euler (0, heading, 0) * Vector3.right * offset;
	}
}

public class Tile {

	public int PrefabIndex;
	public Vector3 Position, StartPoint, EndPoint, MidPoint;
	public Quaternion Rotation;
	public GameObject TileObject;
	public bool IsOnTheScene;
}
