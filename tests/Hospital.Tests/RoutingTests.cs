/*
 * Drags the doctor with press, move and up, and reads the route line and the doctor line that
 * "look" prints.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Hospital.Tests
{
	// Routing the doctor by drawing his path from him across the floor.
	public class RoutingTests : Play
	{
		[Fact]
		public void DoctorDraggedAcrossTheFloorWalksThere()
		{
			Saved(0);
			Start();
			Match route = Regex.Match(Run("press Doctor\nmove 600 250\nlook"), @"route (\d+) points walkable");
			// A walkable route across the floor holds between 6 and 40 points, and the doctor ends
			// up near the point where the finger let go.
			Assert.InRange(int.Parse(route.Groups[1].Value), 6, 40);
			Match doctor = Regex.Match(Run("up\nwait 3\nlook"), @"doctor Doctor idle floor 1 at .* screen (-?\d+) (-?\d+)");
			Assert.True(doctor.Success);
			Assert.InRange(int.Parse(doctor.Groups[1].Value), 550, 650);
			Assert.InRange(int.Parse(doctor.Groups[2].Value), 200, 320);
		}

		[Fact]
		public void PathOffTheFloorIsUnwalkableAndTheDoctorStays()
		{
			Saved(0);
			Start();
			Assert.Contains("points unwalkable", Run("press Doctor\nmove 468 10\nlook"));
			// A path ending near the screen's edge is unwalkable, and the doctor is still at his
			// starting position.
			Assert.Contains("doctor Doctor idle floor 1 at (-0.6, 0.0, 5.4)", Run("up\nwait 2\nlook"));
		}
	}
}
