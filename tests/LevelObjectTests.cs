/*
 * Checks the level scripts one at a time: each test builds inactive objects with Make, sets their
 * fields with Add and wakes them with Active. It then drives them by sent trigger or collision
 * messages and by 0.02-second frames from Run. Tests that subscribe to a script's static event
 * remove the handler in a finally block, since that event outlives the test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelObjectTests : SceneTest {
    [Fact]
    public void BrokenObjectHidesItselfAfterEachEnable() {
        var piece = Make("Piece");
        Add<BrokenObject>(piece, "secondsUntilDestroy", 0.1f);
        // The same piece is enabled twice, so its 0.1-second timer must start again on each
        // enable: 3 frames (0.06 s) leave it shown, and 5 more (0.16 s in all) hide it.
        for (int use = 0; use < 2; use++) {
            Active(piece);
            Run(0.06f);
            Assert.True(piece.activeSelf);
            Run(0.1f);
            Assert.False(piece.activeSelf);
        }
    }

    [Fact]
    public void ParallaxCameraTrackingFollowsTheCamera() {
        var camera = new GameObject("Camera");
        var layer = Make("Layer");
        Add<ParallaxCameraTracking>(layer, "orthoCameraTransform", camera.transform);
        Active(layer);
        camera.transform.position = new Vector3(3, 4, -10);
        Run(0.02f);
        // After one frame the layer must sit on the camera's exact position, z of -10 included.
        Assert.Equal(new Vector3(3, 4, -10), layer.transform.position);
    }

    [Fact]
    public void PickupSpawnerPlacesOneRarePickupAndACommonOneAtEveryOtherLocation() {
        foreach (bool local in new[] { false, true }) {
            var commons = new GameObject("Commons").transform;
            // Commons sits at x 100, yet every pickup is expected at world x 11, 12 or 13 and y 5.
            // That is the spawner's (10, 5) plus each location, in both local and world modes, so
            // the parent's offset must not leak in.
            commons.position = new Vector3(100, 0, 0);
            var rares = new GameObject("Rares").transform;
            var spawner = Make("Spawner", 10, 5);
            var spawned = Add<PickupSpawner>(spawner,
                "spawnLocations", new[] { new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0) },
                "commonPrefab", new GameObject("Common"), "rarePrefab", new GameObject("Rare"),
                "commonPickupParentTransform", commons, "rarePickupParentTransform", rares,
                "spawnInLocalCoordinates", local);
            Active(spawner);

            Assert.Equal(1, rares.childCount);
            Assert.Equal(2, commons.childCount);
            // The x values are sorted because the test does not fix which location gets the rare
            // pickup.
            Assert.Same(spawned.rareObject.transform, rares.GetChild(0));
            var pickups = new[] { rares.GetChild(0), commons.GetChild(0), commons.GetChild(1) };
            Assert.Equal(new[] { 11f, 12f, 13f }, pickups.Select(p => p.position.x).OrderBy(x => x));
            Assert.All(pickups, p => Assert.Equal(5f, p.position.y));
        }
    }

    [Fact]
    public void PortalMovesWhatEntersItToItsDestination() {
        var portal = Make("Portal");
        Add<Portal>(portal, "destination", new Vector3(5, 6, 0));
        Active(portal);
        var bird = Bird();
        portal.SendMessage("OnTriggerEnter2D", bird);
        Assert.Equal(new Vector3(5, 6, 0), bird.transform.position);
    }

    [Fact]
    public void PushButtonSinksUnderTheBirdThenOpensTheGateWiredToIt() {
        var gate = Make("Gate");
        var rotating = Add<RotatingGate>(gate, "timeToTransition", 0.2f);
        Active(gate);
        var button = Make("Button");
        // With the button parented to Stand, its localPosition is read relative to the stand.
        button.transform.parent = new GameObject("Stand").transform;
        var push = Add<PushButton>(button);
        push.AddListener(rotating.OpenGate);
        Active(button);

        button.SendMessage("OnCollisionEnter2D", Engine.Collision(Bird().gameObject));
        // Traced: after 0.1 s the gate has not turned, at 0.16 s the button sits 0.15 down, and by
        // 0.46 s the gate reads 225 degrees about z.
        Run(0.1f);
        Assert.True(gate.transform.rotation == Quaternion.identity);
        Run(0.06f);
        Assert.Equal(-0.15f, button.transform.localPosition.y);
        Run(0.3f);
        Assert.Equal(225f, gate.transform.rotation.eulerAngles.z, 0.5f);

        // ResetButton must bring the button back to local y 0 within 0.2 s.
        push.ResetButton(button);
        Run(0.2f);
        Assert.Equal(0f, button.transform.localPosition.y);
    }

    [Fact]
    public void RemoteTriggerCallsItsListenersThenRaisesTriggered() {
        var trigger = Make("Trigger");
        var remote = Add<RemoteTrigger>(trigger);
        Active(trigger);
        string calls = "";
        remote.AddListener((o, c) => calls += o.name + " " + c.gameObject.name + " ");
        RemoteTrigger.OnTriggered raised = t => calls += "Triggered " + t.gameObject.name;
        RemoteTrigger.Triggered += raised;
        try {
            trigger.SendMessage("OnTriggerEnter2D", Bird());
        } finally {
            RemoteTrigger.Triggered -= raised;
        }
        // The expected order is the listener first, given the trigger object and the entering
        // collider, then the static Triggered event, whose argument belongs to the Trigger object.
        Assert.Equal("Trigger Mildred Triggered Trigger", calls);
    }

    [Fact]
    public void RotatingGateTurnsOpenAndBackToWhereItBegan() {
        var gate = Make("Gate");
        // Starting at 10 degrees, the gate still opens to 225, the same angle as from identity in
        // the push-button test, and closing returns it to the 10 it began at.
        gate.transform.rotation = Quaternion.Euler(0, 0, 10);
        var rotating = Add<RotatingGate>(gate, "timeToTransition", 0.2f);
        Active(gate);
        rotating.OpenGate(null);
        Run(0.3f);
        Assert.Equal(225f, gate.transform.rotation.eulerAngles.z, 0.5f);
        rotating.CloseGate(null);
        Run(0.3f);
        Assert.Equal(10f, gate.transform.rotation.eulerAngles.z, 0.5f);
    }

    [Fact]
    public void SpinningLogoSlowsToAStopAtAngleZeroAndPlaysItsStopSound() {
        var logo = new GameObject("Logo");
        var spinner = Make("Spinner");
        var audio = spinner.AddComponent<AudioSource>();
        // With speed 3, slowdown after 0.1 s and a slowing step every 2 frames, the logo has
        // turned over a degree after 0.1 s and after 1.1 s in all must rest at exactly 0 with its
        // source stopped.
        Add<SpinningLogo>(spinner, "initialRotationSpeed", 3, "secondsToStartSlowdown", 0.1f, "framesBetweenSlowing", 2,
            "logoImage", logo.AddComponent<Image>(), "spinningSFX", Clip("Spin"), "stopSFX", Clip("Stop"));
        string log = Log(() => {
            Active(spinner);
            Run(0.1f);
            Assert.True(logo.transform.rotation.eulerAngles.z > 1);
            Run(1f);
        });
        Assert.Equal(0f, logo.transform.rotation.eulerAngles.z);
        Assert.False(audio.isPlaying);
        // The log holds the looped spin sound first, then the stop sound, each on its own line.
        Assert.Equal("Spinner plays Spin (loop)\nSpinner plays Stop", log.Trim());
    }

    [Fact]
    public void StayWithinObjectiveIsAccomplishedByStayingAndFailedByLeaving() {
        int accomplished = 0, failed = 0;
        StayWithinObjective.ObjectiveAccomplished done = () => accomplished++;
        StayWithinObjective.ObjectiveFailed left = () => failed++;
        StayWithinObjective.AccomplishedObjective += done;
        StayWithinObjective.FailedObjective += left;
        try {
            var zone = Make("Zone");
            Add<StayWithinObjective>(zone, "secondsRequiredToStay", 0.1f);
            Active(zone);
            var bird = Bird();
            // Four frames of 0.02 s total 0.08 s, short of 0.1, so the exit counts one failure and
            // hides the zone; the eight frames below, 0.16 s, count one success.
            for (int frame = 0; frame < 4; frame++) {
                zone.SendMessage("OnTriggerStay2D", bird);
                Run(0.02f);
            }
            zone.SendMessage("OnTriggerExit2D", bird);
            Assert.Equal((0, 1), (accomplished, failed));
            Assert.False(zone.activeSelf);

            Active(zone);
            for (int frame = 0; frame < 8; frame++) {
                zone.SendMessage("OnTriggerStay2D", bird);
                Run(0.02f);
            }
            Assert.Equal((1, 1), (accomplished, failed));
            Assert.False(zone.activeSelf);

            var both = Make("Both");
            // With eggMustStay set only the bird stays, so the count of successes must remain 1.
            Add<StayWithinObjective>(both, "secondsRequiredToStay", 0.1f, "eggMustStay", true);
            Active(both);
            for (int frame = 0; frame < 8; frame++) {
                both.SendMessage("OnTriggerStay2D", bird);
                Run(0.02f);
            }
            Assert.Equal(1, accomplished);
        } finally {
            StayWithinObjective.AccomplishedObjective -= done;
            StayWithinObjective.FailedObjective -= left;
        }
    }

    [Fact]
    public void WindMovesLeftWrapsPastTheLeftEdgeAndPushesWhatStaysInIt() {
        var wind = Make("Wind", -6.9f, 2);
        wind.AddComponent<SpriteRenderer>().size = new Vector2(2, 1);
        Add<Wind>(wind, "backgroundLeftEdge", -5f);
        Active(wind);
        // One frame moves the wind from -6.9 to -7.15, 0.25 units left; the next frame wraps it to
        // -3.25 with y still 2.
        Run(0.02f);
        Assert.Equal(-7.15f, wind.transform.position.x, 0.001f);
        Run(0.02f);
        Assert.Equal(new Vector3(-3.25f, 2, 0), wind.transform.position);

        var bird = Bird();
        wind.SendMessage("OnTriggerStay2D", bird);
        // A single stay shifts the bird from x 0 to -0.075.
        Assert.Equal(-0.075f, bird.transform.position.x, 0.0001f);
    }
}
