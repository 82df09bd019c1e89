/*
 * Checks the rules that the play tests rest on, reaching into the scene directly. It adds lines
 * with NewLevel, changes brick points with SetPoint and DownPoint, reads the aim dots at a fixed
 * drag, and follows one ball through a whole shot. Row lists a row's units left to right, with
 * empty cells dropped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    Unit[] Row(int i)
    {
        return Enumerable.Range(0, 7).Select(j => scene.grid.map[i, j]).Where(u => u != null).ToArray();
    }

    [Fact]
    public void GridLinesFollowTheLevelRules()
    {
        StartPlay();
        bool doubled = false;
        // Levels 2 to 14 are added one after another, with no shooting. The bricks in row 1 are
        // broken first, so that nothing reaches row 0 and the game stays in Ingame throughout.
        for (int level = 2; level <= 14; level++)
        {
            // A good player breaks whatever brick would reach row 0.
            foreach (Unit brick in Row(1).Where(u => u.type == Unit.Type.Brick))
                while (brick.point > 0)
                    brick.DownPoint();
            // The ball gifts on the board are counted before the new line comes in. The line adds
            // max(0, min(level - 1 - gifts, 4)) more: level 2 with none on the board adds 1, and
            // level 6 with 2 already on the board adds 3.
            int gifts = scene.grid.sizeBallGif;
            scene.grid.NewLevel(1);
            Run("frames 60");

            Unit[] line = Row(7);
            Assert.Equal(System.Math.Max(0, Mathf.Min(level - 1 - gifts, 4)), line.Count(u => u.type == Unit.Type.BallGif));
            Unit[] bricks = line.Where(u => u.type == Unit.Type.Brick).ToArray();
            if (level <= 3)
                Assert.InRange(bricks.Length, 1, 3);
            // A brick has the level's points, or twice that from level 3 on. At most two bricks in
            // a line are doubled, and at least one line from level 3 to 14 has a doubled brick.
            Assert.All(bricks, b => Assert.Contains(b.point, level < 3 ? new[] { level } : new[] { level, 2 * level }));
            Assert.InRange(bricks.Count(b => b.point == 2 * level), 0, 2);
            doubled |= bricks.Any(b => b.point == 2 * level);

            Assert.Empty(Row(0));
            Assert.Equal(scene.grid.map.Cast<Unit>().Count(u => u != null && u.type == Unit.Type.BallGif), scene.grid.sizeBallGif);
            Assert.Equal(MainState.State.Ingame, MainState.state);
        }
        Assert.True(doubled);
    }

    [Fact]
    public void AimDotsPastTheEdgeAreMirroredBack()
    {
        StartPlay();
        // Launch 70 degrees from straight up, to the right, with a long drag.
        Run("touch 360 600", "touch -16 463");
        Vector2 dot = scene.drag.listCircle[9].position;
        float raw = 0.6f + 9 * 0.7f;
        raw *= 376 / new Vector2(376, 137).magnitude;
        Assert.Equal(2 * scene.drag.edge - raw, dot.x, 3);
        Assert.All(scene.drag.listCircle, c => Assert.InRange(c.position.x, -scene.drag.edge, scene.drag.edge));
    }

    [Fact]
    public void BrickColourFollowsItsPointsAndABrokenBrickIsPooledOnce()
    {
        StartPlay();
        // Brick colour follows the points: 12 gives colours[2], 9 gives colours[1] and 20 gives
        // colours[0]. A 1-point brick breaks on its first hit: it is deactivated, its cell is
        // cleared and it enters the pool. A further hit must not add it to the pool again.
        Unit brick = Row(7)[0];
        Color[] colours = brick.colorState;
        SpriteRenderer sprite = brick.GetComponent<SpriteRenderer>();
        brick.SetPoint(12, true);
        Assert.Equal(colours[2], sprite.color);
        brick.DownPoint();
        brick.DownPoint();
        brick.DownPoint();
        Assert.Equal("9", brick.text.text);
        Assert.Equal(colours[1], sprite.color);
        brick.SetPoint(20, true);
        Assert.Equal(colours[0], sprite.color);

        brick.SetPoint(1, true);
        brick.DownPoint();
        brick.DownPoint();
        Assert.False(brick.gameObject.activeSelf);
        Assert.Null(scene.grid.map[brick.row, brick.col]);
        Assert.Single(scene.grid.listBrickDisable, brick);
    }

    [Fact]
    public void BallBouncesOffWallAndCeilingAndComesBackWhereTheShotStarts()
    {
        StartPlay();
        Transform ball = scene.ballCtr.listBall[0].transform;
        // The ball's centre can go no further right than the screen width less its radius. The
        // drag (-360, -130) aims about 70° right of straight up. Tracking the highest x and y
        // shows the ball reached the wall and the ceiling. It comes to rest on the floor, off
        // centre, and that point becomes where the next shot starts.
        float wall = scene.main.camCtr.screenWidth - scene.ballCtr.radius;
        // Aimed steeply right, on a board whose only brick is on the left.
        Run("touch 360 600", "touch 0 470", "release 0 470");
        float right = 0, top = 0;
        while (MainState.stateIngame == MainState.StateIngame.Runing)
        {
            Run("frames 1");
            right = System.Math.Max(right, ball.position.x);
            top = System.Math.Max(top, ball.position.y);
        }
        Assert.InRange(right, wall - 0.3f, wall);
        Assert.InRange(top, scene.ballCtr.ceiling - 0.5f, scene.ballCtr.ceiling - scene.ballCtr.radius);
        Assert.Equal(scene.ballCtr.floor, ball.position.y);
        Assert.Equal((Vector2)ball.position, scene.ballCtr.GetBallMainPos);
        Assert.NotEqual(0, ball.position.x);
        Run("frames 60");
        Assert.Equal(2, scene.grid.level);
    }
}
