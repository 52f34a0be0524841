/*
 * Drives each creature script through trigger and collision messages sent by hand and through
 * 0.02-second frames from Run, then checks velocity, position, score and active state. The Fish
 * and Contact helpers share the fish and fishBody fields, so each fish test calls Fish before
 * Contact.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreatureTests : SceneTest {
    [Fact]
    public void RodenteJumpsAtTheBirdOnlyOnceLandedOnLayer15() {
        var rodent = Make("Rodente");
        var body = rodent.AddComponent<Rigidbody2D>();
        Add<Rodente>(rodent, "upForce", 100f);
        Active(rodent);
        var bird = Bird();
        var ground = new GameObject("Ground") { layer = 15 };
        // The bird stays in the trigger before the rodent has landed on anything, so 0.3 seconds
        // of frames must leave its vertical speed at zero.
        rodent.SendMessage("OnTriggerStay2D", bird);
        Run(0.3f);
        Assert.Equal(0f, body.velocity.y);

        // Landing is reported as a collision with an object on layer 15, and two stays follow
        // before any frame runs; the assertion expects 2 units a second upward.
        rodent.SendMessage("OnCollisionEnter2D", Engine.Collision(ground));
        rodent.SendMessage("OnTriggerStay2D", bird);
        rodent.SendMessage("OnTriggerStay2D", bird);
        Run(0.3f);
        Assert.Equal(2f, body.velocity.y, 0.001f);

        // A second landing followed by contact with Wall, left on layer 0, must read zero vertical
        // speed at once, with no frame run, and the next stay must give no jump.
        rodent.SendMessage("OnCollisionEnter2D", Engine.Collision(ground));
        rodent.SendMessage("OnCollisionEnter2D", Engine.Collision(new GameObject("Wall")));
        Assert.Equal(0f, body.velocity.y);
        rodent.SendMessage("OnTriggerStay2D", bird);
        Run(0.3f);
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void SkySharkLeavesItsWaypointsForTheBirdInItsTriggerAndGoesBackOnceItLeaves() {
        // The shark's only waypoint, Post, sits at the origin where the shark starts, so half a
        // second of frames leaves x at 0.
        Round();
        var bird = Bird(5, 0);
        var shark = Make("SkyShark");
        shark.AddComponent<SpriteRenderer>();
        Add<SkyShark>(shark, "WaypointPositions", new List<GameObject> { new GameObject("Post") }, "objective", bird.gameObject);
        Active(shark);
        Run(0.5f);
        Assert.Equal(0f, shark.transform.position.x, 0.05f);

        // Worked from the assertions: one second in the trigger takes x one unit from 0 toward the
        // bird at x 5, and half a second after the exit brings it back to 0.5, about one unit a
        // second both ways.
        shark.SendMessage("OnTriggerStay2D", bird);
        Run(1f);
        Assert.Equal(1f, shark.transform.position.x, 0.05f);
        shark.SendMessage("OnTriggerExit2D", bird);
        Run(0.5f);
        Assert.Equal(0.5f, shark.transform.position.x, 0.05f);
    }

    GameObject fish;
    Rigidbody2D fishBody;

    // A fish whose ray looks down two units for layer 8, with its value popup as a child.
    void Fish(params object[] fields) {
        fish = Make("Fish");
        fishBody = fish.AddComponent<Rigidbody2D>();
        fish.AddComponent<PolygonCollider2D>();
        fish.AddComponent<AudioSource>();
        var popup = new GameObject("Value");
        popup.transform.parent = fish.transform;
        popup.AddComponent<Text>();
        popup.AddComponent<Shadow>();
        var settings = new object[] { "raycastDirections", new[] { new Vector2(0, -1) }, "raycastDistance", 2f,
            "raycastLayerMask", (LayerMask)(1 << 8), "jumpThrust", new Vector2(0, 10), "value", 5 };
        // Add sets pairs in order, so a field the caller gives after these defaults overrides the
        // same name; the mask 1 << 8 holds layer 8 alone.
        Add<SmartFish>(fish, settings.Concat(fields).ToArray());
        Active(fish);
    }

    void Contact(GameObject other, float aboveFish) {
        // The contact point's y is the fish's y plus aboveFish, so 0.5 puts the hit half a unit
        // above the fish's centre.
        fish.SendMessage("OnCollisionEnter2D", Engine.Collision(other, new Vector2(0, fish.transform.position.y + aboveFish)));
    }

    [Fact]
    public void SmartFishJumpsUnlessARayMeetsAJumpFreeZoneAndScoresWhenStomped() {
        var round = Round();
        var zone = new GameObject("Zone") { tag = "JumpFreeZone", layer = 8 };
        zone.AddComponent<BoxCollider2D>();
        // At y -1.5 the zone lies within the two-unit downward ray from the fish at 0 and matches
        // the layer 8 mask, so no jump is expected until it is switched off.
        zone.transform.position = new Vector3(0, -1.5f, 0);
        Fish();
        Run(0.1f);
        Assert.Equal(0f, fishBody.velocity.y);
        zone.SetActive(false);
        Run(0.02f);
        Assert.True(fishBody.velocity.y > 0);

        var bird = Bird();
        bird.GetComponent<Bird>().Stomp();
        Contact(bird.gameObject, 0.5f);
        Assert.Equal(5, round.Score);
        Run(0.02f);
        Assert.False(fish.GetComponent<PolygonCollider2D>().enabled);
    }

    [Fact]
    public void SmartFishCountsOnlyATopContactFromThePlayerWithinTheStompWindow() {
        var round = Round();
        var bird = Bird().gameObject;
        Fish("secondsToDetectStomp", 0.1f);
        // None of these may score: a contact before Stomp, a stomped contact only 0.2 above, one
        // from the Egg, and one after Run(0.14) has stepped 7 frames, past the 0.1-second window.
        Contact(bird, 0.5f);
        bird.GetComponent<Bird>().Stomp();
        Contact(bird, 0.2f);
        Contact(Egg().gameObject, 0.5f);
        Run(0.14f);
        Contact(bird, 0.5f);
        Assert.Equal(0, round.Score);
    }

    [Fact]
    public void SmartFishHidesOnASafeLandingSurfaceAndShowsOrHidesForThePlayerOnly() {
        Fish();
        var smart = fish.GetComponent<SmartFish>();
        // Only a Bird collider may hide or show the fish; the Egg leaves it active.
        smart.DeactivateFish(null, Egg());
        Assert.True(fish.activeSelf);
        smart.DeactivateFish(null, Bird());
        Assert.False(fish.activeSelf);
        smart.ActivateFish(null, Bird());
        Assert.True(fish.activeSelf);
        Contact(new GameObject("Shore") { tag = "SafeLandingSurface" }, 0);
        Assert.False(fish.activeSelf);
    }

    [Fact]
    public void WaypointHeightAdjusterMovesOnlyTheWaypointsNearTheBirdTowardItsHeight() {
        Bird(0, 5);
        var near = new GameObject("Near");
        near.transform.position = new Vector3(1, 0, 0);
        var far = new GameObject("Far");
        far.transform.position = new Vector3(10, 0, 0);
        var adjuster = Make("Adjuster");
        // With the bird at height 5, Near at x 1 lies within the 2-unit xTriggerDistance and rises
        // 0.5 in half a second, while Far at x 10 stays at 0.
        Add<WaypointHeightAdjuster>(adjuster, "waypoints", new[] { near, far }, "xTriggerDistance", 2f);
        Active(adjuster);
        Run(0.5f);
        Assert.Equal(0.5f, near.transform.position.y, 0.001f);
        Assert.Equal(0f, far.transform.position.y);
    }
}
