/*
 * Tests on the level that Level.Load(1) builds from Level1.xml: lane positions along waypoints and
 * past their ends, the parsing of fractions under a comma-decimal culture, the counts of spawn
 * places and coins, and a traffic car moving onto the next waypoint. Each test first makes a fresh
 * Play.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	static Level Load () { new Play (); return Level.Load (1); }

	[Fact]
	public void PositionsFollowTheLaneAndCarryOnPastItsEnd () {
		Level level = Load ();
		Waypoint first = level.Waypoints [0], bend = first.Next;
		// The first lane runs along z at x -6, so 100 units along it gives (-6, 0, 100) with right
		// pointing along +x.
		Assert.Equal (new Vector3 (-6, 0, 100), first.GetPositionOnWaypoint (100).position);
		Assert.Equal (Vector3.right, first.GetPositionOnWaypoint (100).right);
		// A distance past TotalPathLength carries onto Next: 50 past the end equals 50 into the
		// bend.
		Assert.Equal (bend.GetPositionOnWaypoint (50).position, first.GetPositionOnWaypoint (first.TotalPathLength + 50).position);
		// a right bend: its left lane is longer, and the road turns by the bend's degrees
		Assert.True (bend.TotalPathLength > level.Waypoints [bend.Id + 3].TotalPathLength);
		Vector3 right = bend.GetPositionOnWaypoint (bend.TotalPathLength).right;
		// The right vector at the bend's end must point -30 degrees from x, checked to 2 decimals.
		Assert.Equal (-30f, (float)System.Math.Atan2 (right.z, right.x) * Mathf.Rad2Deg, 2);
		Waypoint last = level.Waypoints.Last ();
		Vector3 end = last.GetPositionOnWaypoint (last.TotalPathLength).position;
		// Past the last waypoint the path goes straight on, so 10 more units lie exactly 10 units
		// from the end.
		Assert.Equal (10f, (last.GetPositionOnWaypoint (last.TotalPathLength + 10).position - end).magnitude, 2);
		Assert.Equal (level.TileArraySize, level.RoadGroups.Sum (g => g.Roads.Sum (r => r.Tiles.Count)));
		Assert.NotSame (level.Waypoints, level.WaypointsCopy);
	}

	[Fact]
	public void FractionsReadTheSameWhereACommaSeparatesThem () {
		new Play ();
		string folder = Resources.folder;
		CultureInfo culture = CultureInfo.CurrentCulture;
		try {
			string level = File.ReadAllText (Path.Combine (folder, "Level1.xml")).Replace ("LaneWidth=\"4\"", "LaneWidth=\"3.5\"");
			Resources.folder = Directory.CreateTempSubdirectory ().FullName;
			File.WriteAllText (Path.Combine (Resources.folder, "Level1.xml"), level);
			CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
			// de-DE writes fractions with a comma, yet the dotted 3.5 in the file must still load
			// as 3.5; the finally block restores the folder and culture for the other tests.
			Assert.Equal (3.5f, Level.Load (1).LaneWidth);
		} finally {
			Resources.folder = folder;
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TheLevelOffersMoreSpawnPlacesThanTheTrafficAndFewCoinsNearAnyPoint () {
		Level level = Load ();
		Assert.True (level.Waypoints.Sum (w => w.aiCarSpawnDistances.Count) > 750);
		// For each coin, counts the coins within 100 units (a squared distance of 10000), itself
		// included, and requires that no count exceeds 20.
		Assert.True (level.Coins.Max (c => level.Coins.Count (o => (o - c).sqrMagnitude <= 100 * 100)) <= 20);
	}

	[Fact]
	public void ATrafficCarGoesOnToTheNextRoad () {
		Level level = Load ();
		GameObject car = new GameObject ("AI");
		AICarController controller = car.AddComponent<AICarController> ();
		Waypoint first = level.Waypoints [1];
		// The car starts 10 units before the end of waypoint 1, and two frames later it is
		// expected exactly 10 units into the next waypoint.
		controller.AssignWaypoint (1, 450f, (first.TotalPathLength - 10f) / first.TotalPathLength, level);
		controller.StartCar ();
		Engine.Frame ();
		Engine.Frame ();
		Assert.Equal (first.Next.GetPositionOnWaypoint (10f).position, car.transform.position);
	}
}
