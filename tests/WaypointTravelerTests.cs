/*
 * Checks WaypointTraveler by stepping frames and reading where the traveler ends up. Travelers
 * start at the origin, which is none of the waypoints, and by default move at 2.5 units a second.
 * Visits turns a route into a string of waypoint indexes, and Stompable lets a test make a
 * traveler fall as if stomped.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// An enemy of the full game, which stomps its traveler as the bird lands on it.
public class Stompable : WaypointTraveler {
    /// <summary>
    /// Calls FallToDeath directly, so a test can stomp the traveler without a landing bird.
    /// </summary>
    public void Stomp() {
        FallToDeath();
    }
}

public class WaypointTravelerTests : SceneTest {
    static GameObject[] Triangle() {
        // Corners (1,0), (1,1) and (0,1); the traveler starts at the origin, off all of them.
        return new[] { Point(1, 0), Point(1, 1), Point(0, 1) };
    }

    static GameObject Point(float x, float y) {
        var point = new GameObject("Waypoint");
        point.transform.position = new Vector3(x, y, 0);
        return point;
    }

    static WaypointTraveler Traveler(GameObject[] points, params object[] fields) {
        var o = Make("Traveler");
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<AudioSource>();
        // Fields a test passes come after these defaults, and Add sets pairs in order, so they
        // override speed or the clip.
        var traveler = Add<WaypointTraveler>(o, new object[] { "WaypointPositions", points.ToList(), "speed", 2.5f, "travelSFX", Clip("Whir") }
            .Concat(fields).ToArray());
        Active(o);
        return traveler;
    }

    // The indexes of the first waypoints it reaches, in order.
    static string Visits(WaypointTraveler traveler, GameObject[] points, int count) {
        string visits = "";
        // The loop stops after 1000 frames, 20 s. An index is recorded when the traveler comes
        // within about 0.14 units (squared distance under 0.02), never twice in a row, which holds
        // for single-digit indexes.
        for (int frame = 0; frame < 1000 && visits.Length < count; frame++) {
            Engine.Step(0.02f);
            for (int i = 0; i < points.Length; i++)
                if ((points[i].transform.position - traveler.transform.position).sqrMagnitude < 0.02f && !visits.EndsWith(i.ToString()))
                    visits += i;
        }
        return visits;
    }

    static float X(WaypointTraveler traveler) => traveler.transform.position.x;

    [Fact]
    public void WaypointTravelerLoopsThroughItsWaypointsInOrderAndStopsWhenTheRoundEnds() {
        var round = Round();
        var points = Triangle();
        var traveler = Traveler(points);
        // Looping from the origin gives 0, 1, 2, then 0 again; after EndGame the traveler must not
        // move in half a second.
        Assert.Equal("0120120", Visits(traveler, points, 7));
        round.EndGame();
        var stopped = traveler.transform.position;
        Run(0.5f);
        Assert.Equal(stopped, traveler.transform.position);
    }

    [Fact]
    public void WaypointTravelerFollowsPalindromeReverseAndResetOrders() {
        var points = Triangle();
        // Palindrome order turns back at each end, giving 0121012; reverse order starts from the
        // last point, giving 2102102.
        Assert.Equal("0121012", Visits(Traveler(points, "palindromeThroughWaypoints", true), points, 7));
        Engine.Launch("Level");
        Assert.Equal("2102102", Visits(Traveler(points, "reverseWaypointOrder", true), points, 7));
        Engine.Launch("Level");
        var resetting = Traveler(points, "resetWhenReachesLastWaypoint", true);
        Assert.Equal("012", Visits(resetting, points, 3));
        // After the last point, two frames must bring the resetting traveler back within 0.1 units
        // of the origin where it started.
        Run(0.04f);
        Assert.True(resetting.transform.position.sqrMagnitude < 0.01f);
        Engine.Launch("Level");
        var lone = new[] { Point(1, 0) };
        Assert.Equal("0", Visits(Traveler(lone, "palindromeThroughWaypoints", true, "reverseWaypointOrder", true), lone, 1));
        // These frames carry no assertion: the test passes if a single waypoint with both flags
        // runs without throwing.
        Run(0.1f);
    }

    [Fact]
    public void StompedWaypointTravelerFallsScoresAndCanBeStompedAgainOnceReactivated() {
        var round = Round();
        var o = Make("Enemy");
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<AudioSource>();
        var body = o.AddComponent<BoxCollider2D>();
        var canvas = Active(Make("Value"));
        canvas.transform.parent = o.transform;
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Text>();
        canvas.AddComponent<Shadow>();
        var enemy = Add<Stompable>(o, "WaypointPositions", Triangle().ToList(), "showValueOnContact", true);
        Active(o);
        enemy.Stomp();
        Run(0.2f);
        // After 0.2 s the stomped enemy has fallen below y 0 with its collider off and has scored
        // 100. It is hidden 2 s later, and reactivation by a bird restores the collider so that a
        // second stomp scores 200.
        Assert.True(enemy.transform.position.y < 0 && !body.enabled);
        Assert.Equal(100, round.Score);
        Run(2f);
        Assert.False(o.activeSelf);
        enemy.ActivateWaypointTraveler(null, Bird());
        Assert.True(body.enabled);
        enemy.Stomp();
        Assert.Equal(200, round.Score);
    }

    [Fact]
    public void WaypointTravelerStartsAfterItsDelayOrWhenTriggeredOrWhenItsRemoteTriggerIsEntered() {
        var points = Triangle();
        var delayed = Traveler(points, "StartTravelingAfterSeconds", 0.3f);
        var triggered = Traveler(points, "startTravelingWhenTriggered", true);
        var trigger = Make("Trigger");
        Add<RemoteTrigger>(trigger);
        var otherTrigger = Make("Other Trigger");
        Add<RemoteTrigger>(otherTrigger);
        Active(trigger);
        Active(otherTrigger);
        var remote = Traveler(points, "startTravelingWhenTriggered", true, "subscribeToRemoteTrigger", true,
            "validTrigger", trigger.GetComponent<RemoteTrigger>());
        Run(0.2f);
        // At 0.2 s none has moved: the delayed one waits 0.3 s, and the other two wait for a
        // trigger.
        Assert.Equal((0f, 0f, 0f), (X(delayed), X(triggered), X(remote)));

        triggered.ActivateWaypointTraveler(null, Bird());
        // The egg enters the other trigger, not the remote traveler's validTrigger, so that
        // traveler must stay at x 0 until trigger itself is entered.
        otherTrigger.SendMessage("OnTriggerEnter2D", Egg());
        Run(0.2f);
        Assert.True(X(delayed) > 0 && X(triggered) > 0);
        Assert.Equal(0f, X(remote));
        trigger.SendMessage("OnTriggerEnter2D", Egg());
        Run(0.1f);
        Assert.True(X(remote) > 0);
        Assert.True(remote.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WaypointTravelerFacesTheWayItMovesAndTurnsUpAndDown() {
        var traveler = Traveler(new[] { Point(-1, 0), Point(1, 0) });
        // At 2.5 units a second it heads left until 0.4 s, so at 0.2 s its x scale is -1; it
        // reaches (-1,0) at 0.4 s and heads right until 1.2 s, so at 1.0 s the scale is 1.
        Run(0.2f);
        Assert.Equal(-1f, traveler.transform.localScale.x);
        Run(0.8f);
        Assert.Equal(1f, traveler.transform.localScale.x);

        var climber = Traveler(new[] { Point(0, 1), Point(1, 1), Point(1, 0) }, "includeUpAndDown", true);
        // At the same speed it climbs to (0,1) until 0.4 s, reading 90 degrees at 0.2 s, then
        // moves right to (1,1) until 0.8 s, reading 0 at 0.6 s, then heads down, reading 270 at
        // 1.0 s.
        Run(0.2f);
        Assert.Equal(90f, climber.transform.rotation.eulerAngles.z, 0.01f);
        Run(0.4f);
        Assert.Equal(0f, climber.transform.rotation.eulerAngles.z);
        Run(0.4f);
        Assert.Equal(270f, climber.transform.rotation.eulerAngles.z, 0.01f);
    }

    [Fact]
    public void WaypointTravelerPlaysItsTravelSoundWithTheMusicMutedUntilTriggered() {
        var plain = Traveler(Triangle()).GetComponent<AudioSource>();
        var waiting = Traveler(Triangle(), "startTravelingWhenTriggered", true);
        var waitingSound = waiting.GetComponent<AudioSource>();
        Round();
        Run(0.02f);
        // The plain traveler loops Whir at full volume, while the one waiting for a trigger
        // already plays at volume 0 until ActivateWaypointTraveler raises it to 1.
        Assert.True(plain.isPlaying && plain.loop && plain.clip.name == "Whir");
        Assert.Equal(1f, plain.volume);
        Assert.True(waitingSound.isPlaying);
        Assert.Equal(0f, waitingSound.volume);
        waiting.ActivateWaypointTraveler(null, Bird());
        Assert.Equal(1f, waitingSound.volume);
    }
}
