/*
 * Starts runs in chase or loop mode and checks how the world behaves after scripted waits and key
 * presses. It covers the camera, ground, skybox, sirens, trails, explosions, skid marks, pools,
 * the coin grid and the walls. Results are read from transforms, materials, manager fields and the
 * captured output. Some tests place or rotate the player transform directly and then wait, so the
 * game's own updates react to the new placement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The world's effects, and the rules of pools, coin cells and wall turns.
    /// </summary>
    public class WorldTests : GameTest
    {
        [Fact]
        public void TheCameraFollowsTheCarAndShakesOnAHit()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 1");
            // Positions are compared through Vector3.ToString, which rounds the components, so
            // tiny float differences do not fail the check.
            Assert.Equal(Player.transform.position.ToString(), CamManager.Instance.dadCamera.position.ToString());
            Transform camera = Camera.main.transform;
            string rest = camera.localPosition.ToString();
            Player.GetHurt();
            Play("wait 0.1");
            // The shake moves the camera 0.1 seconds after the hit and has settled back to its
            // rest position 0.6 seconds after it.
            Assert.NotEqual(rest, camera.localPosition.ToString());
            Play("wait 0.5");
            Assert.Equal(rest, camera.localPosition.ToString());
        }

        [Fact]
        public void TheChaseGroundScrollsAndItsTilesWrapAroundTheCamera()
        {
            // With no collider the car survives the 25-second drive, which carries the camera
            // beyond z 70.
            StartRun("CarVsCopsBtn", noCollider);
            Play("wait 25");
            ChaseModeGround ground = Host.Objects.Single(go => go.GetComponent<ChaseModeGround>() != null && go.activeInHierarchy).GetComponent<ChaseModeGround>();
            float cameraZ = CamManager.Instance.dadCamera.position.z;
            Assert.True(cameraZ > 70);
            // The ground texture offset tracks camera distance: for example, with uvSpeed 0.01 at
            // z 80, the offset must lie within 0.05 of -0.8.
            Assert.InRange(ground.plane.GetComponent<MeshRenderer>().materials[0].mainTextureOffset.y, -cameraZ * ground.uvSpeed - 0.05f, -cameraZ * ground.uvSpeed + 0.05f);
            // Every tile stays within 60 units of the camera along z, so tiles left behind must
            // have been moved ahead.
            Assert.All(ground.transform.Cast<Transform>().Where(t => t.GetComponent<ChaseModePlane>() != null), tile => Assert.InRange(tile.transform.position.z - cameraZ, -60, 60));
        }

        [Fact]
        public void EachRunChangesTheSkyboxWithNoRepeatUntilAllWereUsed()
        {
            StartRun("CarVsCopsBtn");
            HashSet<string> skies = new HashSet<string> { RenderSettings.skybox.name };
            for (int run = 0; run < 2; run++)
            {
                // Key E ends the run and the restart begins a new one; across three runs, three
                // distinct skybox names mean no repeat.
                Play("key E", "wait 2", "click RestartBtn");
                skies.Add(RenderSettings.skybox.name);
            }
            Assert.Equal(3, skies.Count);
        }

        [Fact]
        public void SirensAlternateTrailsScrollAndLookAtSpritesFaceTheCamera()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 3");
            GameObject cop = Active("Enemy")[0];
            // Single throws if a cop lacks either siren or has two with the same name.
            GameObject red = cop.transform.Cast<Transform>().Single(t => t.name == "SirenRed").gameObject;
            GameObject blue = cop.transform.Cast<Transform>().Single(t => t.name == "SirenBlue").gameObject;
            Assert.NotEqual(red.activeSelf, blue.activeSelf);
            bool wasRed = red.activeSelf;
            Play("wait 0.25");
            // After a quarter second the red siren has flipped state, and exactly one of the two
            // sirens is still lit.
            Assert.NotEqual(wasRed, red.activeSelf);
            Assert.NotEqual(red.activeSelf, blue.activeSelf);
            float trail = Player.trailLeft.material.mainTextureOffset.x;
            Play("wait 0.5");
            Assert.True(Player.trailLeft.material.mainTextureOffset.x > trail);
            Transform shine = Active("Coin")[0].transform.GetChild(0);
            Vector3 toCamera = (Camera.main.transform.position - shine.position).normalized;
            // A dot product above 0.999 means the sprite faces the camera to within about 2.6
            // degrees.
            Assert.True(Vector3.Dot(toCamera, shine.forward) > 0.999f);
        }

        [Fact]
        public void ExplosionsRemoveThemselvesAndPressedButtonsGrow()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 0.5", "key E");
            Assert.Single(Host.Objects, go => go.name == "PlayerExplosion(Clone)");
            Play("show");
            Assert.Contains("explosion PlayerExplosion(Clone) at", output.ToString());
            // The explosion is gone 2.1 seconds after it appeared.
            Play("wait 2.1");
            Assert.DoesNotContain(Host.Objects, go => go.name == "PlayerExplosion(Clone)");
            BtnPressedResize restart = Find<BtnPressedResize>("RestartBtn");
            // The pointer handlers are called with null event data, so they scale the button to
            // 1.25 and back to 1 without reading the event.
            restart.OnPointerDown(null);
            Assert.Equal(1.25f, restart.transform.localScale.x);
            restart.OnPointerUp(null);
            Assert.Equal(1, restart.transform.localScale.x);
        }

        [Fact]
        public void SkidMarksRideTheWheelsOnTheGroundAndStayWhereTheyLeaveIt()
        {
            StartRun("LoopDriveBtn");
            Play("wait 0.2");
            // Each wheel carrying a SkidMark component holds a SkidMark clone as child 0 while the
            // car is on the ground.
            List<Transform> wheels = Host.Objects.Where(go => go.GetComponent<SkidMark>() != null).Select(go => go.transform).ToList();
            Assert.All(wheels, wheel => Assert.Equal("SkidMark(Clone)", wheel.GetChild(0).name));
            // Moving the car to (20, 0, 20) takes it off the loop ground, so each wheel releases
            // its mark. The wheels end with no children and two marks stay at the scene root.
            Player.transform.position = new Vector3(20, 0, 20);
            Play("wait 0.1");
            Assert.All(wheels, wheel => Assert.Equal(0, wheel.childCount));
            Assert.Equal(2, Host.Objects.Count(go => go.name == "SkidMark(Clone)" && go.transform.parent == null));
        }

        [Fact]
        public void PoolsHandOutOnlyInactiveObjectsAndCapTheCops()
        {
            StartRun("CarVsCopsBtn", noCollider);
            // A Coin spawn returns null, meaning no inactive coin is left to hand out; an unknown
            // tag also returns null and logs a warning.
            Assert.Null(PoolManager.Instance.SpawnFromPool("Coin", Vector3.zero, Quaternion.identity));
            Assert.Null(PoolManager.Instance.SpawnFromPool("Tank", Vector3.zero, Quaternion.identity));
            Assert.Contains("Warning: Pool with tag Tank doesn't exist!", output.ToString());
            Play("wait 15");
            // The small-cop counter stays between 1 and 6 and matches the number of active enemies
            // whose names start with Small.
            Assert.InRange(EnemyManager.Instance.existingSmallPoliceCarNum, 1, 6);
            Assert.Equal(EnemyManager.Instance.existingSmallPoliceCarNum, Active("Enemy").Count(cop => cop.name.StartsWith("Small")));
        }

        [Fact]
        public void CoinCellsSurroundTheCarAndSkipItsOwn()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 2");
            Vector3 car = Player.transform.position;
            float grid = CoinManager.Instance.gridLength;
            // Cells 1 to 8 are the eight neighbours of the car's own cell, in order: the top row
            // left to right, then middle left and right, then the bottom row, skipping (0, 0).
            int[,] cells = { { -1, 1 }, { 0, 1 }, { 1, 1 }, { -1, 0 }, { 1, 0 }, { -1, -1 }, { 0, -1 }, { 1, -1 } };
            for (int i = 1; i <= 8; i++)
            {
                Vector3 offset = CoinManager.Instance.GetNewCoinPos(i) - car;
                // Dividing by the grid length times 1.5 and rounding recovers the cell index, so
                // neighbouring cells lie 1.5 grid lengths apart.
                Assert.Equal(cells[i - 1, 0], (int)Math.Round(offset.x / grid / 1.5f));
                Assert.Equal(cells[i - 1, 1], (int)Math.Round(offset.z / grid / 1.5f));
            }
            // Index 9 is out of range, so it yields the fixed offset (1, 0, 1) and logs the
            // too-much-coins message.
            Assert.Equal(new Vector3(1, 0, 1).ToString(), (CoinManager.Instance.GetNewCoinPos(9) - car).ToString());
            Assert.Contains("too much coins in pool! index: 9", output.ToString());
        }

        /// <summary>
        /// A wall hurts the car and turns it back from the wall: inward from the outer wall, outward
        /// from the inner one.
        /// </summary>
        [Theory]
        [InlineData(3.9f, 270f, 1)]
        [InlineData(6f, 90f, -1)]
        [InlineData(6.2f, 45f, -1)]
        public void AWallTurnsTheCarBackFromIt(float x, float heading, int away)
        {
            // At x 3.9 heading 270 the car drives inward and is turned outward, so its radius
            // grows (+1). At x 6 or 6.2 it is turned inward, so its radius shrinks (-1).
            StartRun("LoopDriveBtn");
            Player.transform.position = new Vector3(x, 0, 0);
            Player.transform.rotation = Quaternion.Euler(0, heading, 0);
            Play("wait 0.1");
            Assert.True(DataController.Instance.isLoopModeCollidingWall);
            // The wall hit drops health from 3 to 2.
            Assert.Equal(2, Player.currentHealth);
            Play("wait 0.5");
            float radius = Player.transform.position.magnitude;
            Play("wait 0.3");
            // The radius is sampled 0.5 seconds after the hit and again 0.3 seconds later; the
            // sign of the change shows which way the car was turned.
            Assert.Equal(away, Math.Sign(Player.transform.position.magnitude - radius));
        }
    }
}
