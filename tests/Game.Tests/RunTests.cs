/*
 * Plays Car vs Cops and Loop Drive runs and checks scoring, spawning, coins, steering, damage and
 * obstacles by positions, headings and counts of active objects found by tag. Heading and Around
 * turn the car's transform into numbers the asserts can compare. Several tests place a coin or
 * obstacle just ahead of the car and then wait, so that the game's own update meets it there.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Car vs Cops and Loop Drive runs.
    /// </summary>
    public class RunTests : GameTest
    {
        /// <summary>
        /// eulerAngles gives the yaw from 0 to 360 degrees, so a left turn reads near 360; the
        /// two-hand test accepts 180 to 350 for left.
        /// </summary>
        static float Heading()
        {
            return Player.transform.eulerAngles.y;
        }

        /// <summary>
        /// The check uses a square on x and z and ignores height: a cop offset by 15 on both axes
        /// lies within 20 although its distance is about 21.2.
        /// </summary>
        static bool Around(GameObject go, float range)
        {
            Vector3 offset = go.transform.position - Player.transform.position;
            return Math.Abs(offset.x) <= range && Math.Abs(offset.z) <= range;
        }

        /// <summary>
        /// 3.5 s gives a score of 3, one point per whole second. One to six cops must be within 20
        /// and exactly eight coins must be active. After 10 more seconds the car is past z 30 and
        /// the coins are still within 14, so they keep up with it.
        /// </summary>
        [Fact]
        public void ACarVsCopsRunScoresASecondWithCopsAndEightCoinsAroundTheCar()
        {
            StartRun("CarVsCopsBtn");
            Assert.True(Shows("GamePnl"));
            Assert.Equal(3, UIManager.Instance.hearts.Count(heart => heart.activeSelf));
            Assert.Single(Host.Objects, go => go.GetComponent<ChaseModeGround>() != null && go.activeInHierarchy);
            Play("wait 3.5");
            Assert.Equal("3", TextOf("ScoreTxt"));
            Assert.InRange(Active("Enemy").Count, 1, 6);
            Assert.All(Active("Enemy"), cop => Assert.True(Around(cop, 20)));
            Assert.Equal(8, Active("Coin").Count);
            Play("wait 10");
            Assert.True(Player.transform.position.z > 30);
            Assert.All(Active("Coin"), coin => Assert.True(Around(coin, 14)));
        }

        /// <summary>
        /// A coin 1.5 ahead is picked up within 0.5 s: 40 from the bonus plus 1. The coin is parked
        /// at y -10 and is back at y 0, ahead of the car, 6 s later.
        /// </summary>
        [Fact]
        public void ACoinUnderTheCarAddsOneAndWrapsAheadAgain()
        {
            StartRun("CarVsCopsBtn");
            GameObject coin = Active("Coin")[0];
            coin.transform.position = Player.transform.position + Vector3.forward * 1.5f;
            Play("wait 0.5");
            Assert.Equal(41, Coins);
            Assert.Contains("audio: getCoin", output.ToString());
            Assert.Equal(-10, coin.transform.position.y);
            Play("wait 6");
            Assert.Equal(0, coin.transform.position.y);
            Assert.True(coin.transform.position.z > Player.transform.position.z);
        }

        /// <summary>
        /// The joystick base appears at the touch point. Held still, the heading stays 0 within a
        /// degree, while a one-pixel drag to the right turns the car to about 90, so the drag's
        /// direction sets the heading rather than its length.
        /// </summary>
        [Fact]
        public void OneHandSteersByAJoystickDrawnWhereTheTouchBegins()
        {
            StartRun("CarVsCopsBtn");
            Play("touch 200 400");
            GameObject stick = Commands.Find("JoyStickBase");
            Assert.True(stick.activeSelf);
            Assert.Equal(new Vector2(200, 400).ToString(), ((Vector2)stick.transform.position).ToString());
            Play("wait 1");
            Assert.Equal(0, Heading(), 1);
            Play("drag 201 400", "wait 1");
            Assert.InRange(Heading(), 85, 95);
            Play("release");
            Assert.False(stick.activeSelf);
        }

        /// <summary>
        /// In two-hand mode, holding the left half at x 100 turns the car left into 180 to 350, and
        /// then holding x 600 turns it right into 10 to 180.
        /// </summary>
        [Fact]
        public void TwoHandSteersByHoldingTheLeftOrRightHalf()
        {
            StartRun("CarVsCopsBtn", "click SettingBtn", "click TwoHandToggle", "click SettingCloseBtn");
            Assert.Equal(DataController.OperateMode.TwoHand, DataController.operateMode);
            Play("touch 100 600", "wait 0.5");
            Assert.InRange(Heading(), 180, 350);
            Play("release", "touch 600 600", "wait 1.5");
            Assert.InRange(Heading(), 10, 180);
        }

        /// <summary>
        /// After 14 s the car has lost one or two hearts and the hearts shown match currentHealth.
        /// A score above 40 is more than 14 seconds of time alone could give, so it includes kills
        /// scored during the combo.
        /// </summary>
        [Fact]
        public void CrashesCostHealthAndKillsInFeverAddComboTimesMultiplier()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 14");
            Assert.InRange(Player.currentHealth, 1, 2);
            Assert.Equal(Player.currentHealth, UIManager.Instance.hearts.Count(heart => heart.activeSelf));
            Assert.Contains("audio: comboStart", output.ToString());
            Assert.Contains("audio: copCrash", output.ToString());
            Assert.StartsWith("COMBO x", TextOf("ComboTxt"));
            Assert.True(DataController.Instance.GamePnlScore > 40);
            Play("wait 0.1");
            Assert.All(Active("Enemy"), cop => Assert.True(cop.GetComponent<EnemyCar>().trailLeft.activeSelf));
        }

        /// <summary>
        /// noCollider keeps the car alive. Big cops appear between 34 and 37 s, missile cops and
        /// the helicopter between 74 and 76.5 s, and the helicopter's first child turns within 0.05
        /// s.
        /// </summary>
        [Fact]
        public void BigCopsComeFrom35SecondsMissilesAndTheHelicopterFrom75()
        {
            StartRun("CarVsCopsBtn", noCollider);
            Play("wait 34");
            Assert.DoesNotContain(Active("Enemy"), cop => cop.name.StartsWith("Big"));
            Play("wait 3");
            Assert.Contains(Active("Enemy"), cop => cop.name.StartsWith("Big"));
            Play("wait 37");
            Assert.DoesNotContain(Active("Enemy"), cop => cop.name.StartsWith("Missile"));
            Assert.Empty(Active("Helicopter"));
            Play("wait 2.5");
            Assert.Contains(Active("Enemy"), cop => cop.name.StartsWith("Missile"));
            Transform rotor = Active("Helicopter").Single().transform.GetChild(0);
            float turn = rotor.eulerAngles.y;
            Play("wait 0.05");
            Assert.NotEqual(turn, rotor.eulerAngles.y);
        }

        /// <summary>
        /// The path back through Escape, SubModeCloseBtn and LoopDriveBtn checks that the chase
        /// ground is gone and the ring ground is shown. 1.1 s gives 5 points, and a single coin is
        /// active.
        /// </summary>
        [Fact]
        public void ALoopDriveRunShowsTheRingAndScoresFiveASecond()
        {
            StartRun("CarVsCopsBtn");
            Play("wait 1", "key Escape", "wait 0.5", "click SubModeCloseBtn", "click LoopDriveBtn", "click StartBtn");
            Assert.True(SceneManager.Instance.driveModeGround.activeSelf);
            Assert.DoesNotContain(Host.Objects, go => go.GetComponent<ChaseModeGround>() != null && go.activeInHierarchy);
            Assert.NotEqual(0, SceneManager.Instance.obstacleCenter.eulerAngles.y);
            Play("wait 1.1");
            Assert.Equal(5, DataController.Instance.GamePnlScore);
            Assert.True(Player.transform.position.z > 1);
            Assert.Single(Active("Coin"));
        }

        /// <summary>
        /// Dragging from (525, 300) to (375, 450) turns the wheel to about 90 on z and hides the
        /// tutorial; 0.3 s later the car's heading is between 270 and 355.
        /// </summary>
        [Fact]
        public void OneHandTurnsTheWheelAndTheCarFollowsIt()
        {
            StartRun("LoopDriveBtn");
            Play("touch 525 300", "drag 375 450");
            Assert.InRange(SteeringWheel.Instance.steeringWheelTransform.eulerAngles.z, 85, 95);
            Assert.False(SteeringWheel.Instance.steeringWheelTut.activeSelf);
            Play("wait 0.3");
            Assert.InRange(Heading(), 270, 355);
        }

        /// <summary>
        /// Left alone for 2 s, the car hits a wall: one heart lost and a heading of 250 to 320.
        /// </summary>
        [Fact]
        public void AWallHurtsAndTurnsTheCarBack()
        {
            StartRun("LoopDriveBtn");
            Play("wait 2");
            Assert.Equal(2, Player.currentHealth);
            Assert.InRange(Heading(), 250, 320);
        }

        /// <summary>
        /// With obstacleCenter set back to no rotation, beside is the unit vector 300 degrees round
        /// from +x, and the car faces along the ring's tangent there. At radius 3.7 and 6.3 it
        /// takes no damage. An obstacle 1.5 ahead is flattened to (2.2, 0.2, 2.2) and costs a
        /// heart, and 2.5 s later it is back at 1.5.
        /// </summary>
        [Fact]
        public void ACarSteeredBesideAnObstaclePassesItAndOneOnItsLineSquashesIt()
        {
            StartRun("LoopDriveBtn");
            SceneManager.Instance.obstacleCenter.rotation = Quaternion.identity;
            Vector3 beside = Quaternion.Euler(0, 300, 0) * Vector3.right;
            Player.transform.rotation = Quaternion.LookRotation(Vector3.Cross(Vector3.up, beside));
            foreach (float radius in new[] { 3.7f, 6.3f })
            {
                Player.transform.position = beside * radius;
                Play("wait 0.1");
                Assert.Equal(3, Player.currentHealth);
            }
            GameObject obstacle = Active("Obstacle")[0];
            obstacle.transform.position = Player.transform.position + Player.transform.forward * 1.5f;
            Play("wait 0.3");
            Assert.Equal(new Vector3(2.2f, 0.2f, 2.2f).ToString(), obstacle.transform.localScale.ToString());
            Assert.Equal(2, Player.currentHealth);
            Play("wait 2.5");
            Assert.Equal((Vector3.one * 1.5f).ToString(), obstacle.transform.localScale.ToString());
        }

        /// <summary>
        /// The picked-up coin stays active but moves more than 1 away from the car. Escape removes
        /// it, it stays gone while no run is going, and StartBtn brings back exactly one.
        /// </summary>
        [Fact]
        public void TheLoopCoinMovesOnPickUpAndComesBackAfterClearing()
        {
            StartRun("LoopDriveBtn");
            GameObject coin = Active("Coin").Single();
            coin.transform.position = Player.transform.position + Player.transform.forward * 1.5f;
            Play("wait 0.3");
            Assert.Equal(41, Coins);
            Assert.True(coin.activeSelf);
            Assert.True(Vector3.Distance(coin.transform.position, Player.transform.position) > 1);
            Play("key Escape");
            Assert.Empty(Active("Coin"));
            Play("wait 4.4");
            Assert.Empty(Active("Coin"));
            Play("click StartBtn");
            Assert.Single(Active("Coin"));
        }

        /// <summary>
        /// After 8 s a small cop is between 5.2 and 6.2 from the origin and stays in that band over
        /// 0.5 s while moving more than 0.5 along its own facing (a dot above 0.9 allows about 26
        /// degrees). By about 45.5 s the helicopter has come, and going to the menu and restarting
        /// removes it.
        /// </summary>
        [Fact]
        public void LoopCopsDriveOntoTheRingsAndCircleAndTheHelicopterComes()
        {
            StartRun("LoopDriveBtn", noCollider);
            Play("wait 8");
            Assert.DoesNotContain(Active("Enemy"), enemy => enemy.name.StartsWith("Big"));
            GameObject cop = Active("Enemy").First(enemy => enemy.name.StartsWith("Small"));
            Vector3 before = cop.transform.position;
            Assert.InRange(before.magnitude, 5.2f, 6.2f);
            Play("wait 0.5");
            Assert.InRange(cop.transform.position.magnitude, 5.2f, 6.2f);
            Assert.True(Vector3.Distance(before, cop.transform.position) > 0.5f);
            Assert.True(Vector3.Dot(cop.transform.forward, (cop.transform.position - before).normalized) > 0.9f);
            Play("wait 37");
            Assert.Single(Active("Helicopter"));
            Play("click PauseBtn", "click MenuBtn", "click StartBtn", "wait 1");
            Assert.Empty(Active("Helicopter"));
        }
    }
}
