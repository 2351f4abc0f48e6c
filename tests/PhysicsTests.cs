// Jobs 19 to 22: projectiles and blasts, target finding, tap filtering, facing and distance,
// through example/scripts/physics.txt and small scenes of their own.
using System.Linq;
using Xunit;

namespace Tests
{
	public class PhysicsTests
	{
		/// <summary>
		/// The example's whole output, run once and shared by every test here.
		/// </summary>
		static readonly string Physics = Scene.RunExample("physics.txt");

		/// <summary>
		/// Joins n copies of the line, each ending in a newline. Repeat("x", 3) gives "x\nx\nx\n",
		/// so a run of identical log lines can be matched at its exact length.
		/// </summary>
		static string Repeat(string line, int n) { return string.Concat(Enumerable.Repeat(line + "\n", n)); }

		[Fact]
		public void ProjectilesDetonateOnceUntilRearmed()
		{
			// After five frames the rocket stands at z = 10, has detonated, and already reports
			// detecting as false.
			Assert.Contains("> frames 5\n[blox] Rocket: detonate\n> print Rocket Transform.position projectileray.detecting projectileray.detectednpc\nRocket Transform.position = (0.00, 0.00, 10.00)\nRocket projectileray.detecting = false", Physics);
			// Exactly one detonation in the whole run, although the rocket is later seen further
			// on, at z = 20.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(Physics, "Rocket: detonate"));
			Assert.Contains("Rocket Transform.position = (0.00, 0.00, 20.00)", Physics);
			Assert.Contains("> frames 1\n[blox] Apoc: nogood\n[blox] Apoc: detonate\n> print Apoc projectileapoc.misses\nApoc projectileapoc.misses = 0", Physics);
			// Apoc detonates exactly five times over the whole run.
			Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(Physics, "Apoc: detonate").Count);
			Assert.Contains("Shell Transform.position = (40.00, 0.00, 1.00)\nShell Rigidbody.velocity = (0.00, 0.00, 0.00)", Physics);
			Assert.Contains("Walker Transform.position = (0.00, 0.00, -1.00)", Physics);
			Assert.Contains("Walker Transform.position = (0.00, 0.00, 1.00)", Physics);
		}

		[Fact]
		public void MissesCountOnlyOtherLayers()
		{
			// The mask 134217984 is 2^27 + 2^8, so layers 8 and 27 are in it and layer 5 is not. C
			// is moved through all three.
			string o = Scene.Run(@"make A projectileapoc plyBlox
				set A projectileapoc.speed 0
				set A projectileapoc.mymask 134217984
				make C SphereCollider
				set C GameObject.layer 8
				frames 1
				set A projectileapoc.detecting true
				set C GameObject.layer 27
				frames 1
				print A projectileapoc.misses
				set C GameObject.layer 5
				set A projectileapoc.detecting true
				frames 1
				print A projectileapoc.detecting projectileapoc.detectednpc");
			// While C sits on layer 8 or layer 27, both in the mask, no miss is counted.
			Assert.Contains("misses = 0", o);
			// Once C is on layer 5, outside the mask, the projectile is still detecting and its
			// detectednpc still names C.
			Assert.Contains("detecting = true\nA projectileapoc.detectednpc = @C", o);
		}

		[Fact]
		public void BlastBuffersHoldFiveTenAndFifteen()
		{
			string blast = "[blox] Blast: doblastdamage";
			// The three explodes must log doblastdamage exactly 5, 10 and 15 times in a row, with
			// the last zombie found being Z4, Z9 and Z14. These are the fifth, tenth and fifteenth
			// zombies, counting from Z0.
			Assert.Contains("> send Blast explode\n" + Repeat(blast, 5) + "> print Blast explosionrays.detectednpc\nBlast explosionrays.detectednpc = @Horde/Z4", Physics);
			Assert.Contains("> send Blast explode\n" + Repeat(blast, 10) + "> print Blast explosionrays.detectednpc\nBlast explosionrays.detectednpc = @Horde/Z9", Physics);
			Assert.Contains("> send Blast explode\n" + Repeat(blast, 15) + "> print Blast explosionrays.detectednpc\nBlast explosionrays.detectednpc = @Horde/Z14", Physics);
			// In detection mode 4 an explode logs nothing at all before the next make.
			Assert.Contains("explosionrays.detectionmode 4\n> send Blast explode\n> make", Physics);
		}

		[Fact]
		public void TargetsNearBeforeFarOnTheirLayers()
		{
			Assert.Contains("> send Finder findZombies\n[blox] Finder: TryToEngage\n> print Finder raytest.detectednpc\nFinder raytest.detectednpc = @Near", Physics);
			// Once Far is deactivated, findZombies finds no one and logs no TryToEngage.
			Assert.Contains("detectednpc = @Far\n> set Far GameObject.active false\n> send Finder findZombies\n> print Finder raytest.detectednpc\nFinder raytest.detectednpc = null", Physics);
			Assert.Contains("> send Finder findHumans\n[blox] Finder: TryToEngage\n> print Finder raytest.detectednpc\nFinder raytest.detectednpc = @Human", Physics);
			Assert.Contains("detectionmode 1\n> send Finder findTargetEnemy\n> print Finder raytest.detectednpc\nFinder raytest.detectednpc = @Near", Physics);
			Assert.Contains("detectionmode 0\n> send Finder findTargetEnemy\n> print Finder raytest.detectednpc\nFinder raytest.detectednpc = @Human", Physics);
			// A single collider on layer 27, 11 units away within a radius of 30. findTargetEnemy
			// in mode 1 finds nothing, while findZombies finds it and runs TryToEngage.
			string o = Scene.Run("make F raytest plyBlox\nmake Z SphereCollider\nset Z GameObject.layer 27\nset Z Transform.position 11,0,0\nset F raytest.detectionmode 1\nset F raytest.detectionradius 30\nsend F findTargetEnemy\nprint F raytest.detectednpc\nsend F findZombies\nprint F raytest.detectednpc");
			Assert.Contains("detectednpc = null\n> send F findZombies\n[blox] F: TryToEngage\n> print F raytest.detectednpc\nF raytest.detectednpc = @Z", o);
		}

		[Fact]
		public void TapsBlockedByTheirLayers()
		{
			// Substring(27) drops the 27 characters of "Tap objectHitInfo.givego = ", leaving only
			// the printed value, in the order the taps were printed.
			string[] givego = Physics.Split('\n').Where(l => l.StartsWith("Tap objectHitInfo.givego")).Select(l => l.Substring(27)).ToArray();
			// released on 9 (Clicked, Ability), on 25 (Clicked, Ability), on 4, on nothing; not released; held on 25, on 4
			Assert.Equal(new[] { "false", "false", "false", "true", "true", "true", "false", "false", "true" }, givego);
		}

		[Fact]
		public void FacingAndDistance()
		{
			Assert.Contains("Sign Transform.forward = (0.00, 0.00, 1.00)", Physics);
			// The printed forward has length about 1 (0.29² + 0.96² ≈ 1.006), as a facing
			// direction should after rounding to two places.
			Assert.Contains("Sign2 Transform.forward = (-0.29, 0.00, -0.96)", Physics);
			Assert.Contains("label \"LOD 2\" at (x:590.00, y:308.82", Physics);
			Assert.Contains("label \"LOD 0\" at (x:590.00, y:90.58", Physics);
			// The tread is seen at z = -25 and at z = -10.
			Assert.Contains("Tread Transform.position = (0.00, 0.00, -25.00)", Physics);
			Assert.Contains("Tread Transform.position = (0.00, 0.00, -10.00)", Physics);
		}
	}
}
