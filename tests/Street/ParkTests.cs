/*
 * Builds park scenes from plain GameObjects, wires their private fields by name with Set, and
 * drives them with simulated drags, taps and engine time. Helper methods assemble the reusable
 * pieces: a duck group with a pond collider, a fountain spout with its start, loop and end
 * animators, and a pizza box whose lid is a DoorMechanism over an inner attach area. Several tests
 * register sound names with StreetScene.SceneSounds and query that player later. Each test passes
 * every area that must receive input to ItemScene.Start, then asserts on area membership, object
 * state, visual activity, rotation or position.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using ZenvoRix;

// The park: ducks on the pond, the fountain, the frog, the pizza box, the playground and the vending machine.
public class ParkTests
{
    /// <summary>
    /// Runs before every test, because xUnit creates a new instance per test.
    /// </summary>
    public ParkTests() => ItemScene.Reset();

    /// <summary>
    /// Builds a 3 by 2 group area at the origin with a mother duck at local x = -0.5 and a plain
    /// duck at 0.5. Each duck gets Model, Normal and Eating children. jumpDelay is i * 0.3, so the
    /// mother jumps at once and the second duck 0.3 s later. A 2 by 2 box at pondX becomes the
    /// group's swim boundaries.
    /// </summary>
    static StreetParkDuckGroupArea Ducks(float pondX, out StreetParkDuck[] ducks, out BoxCollider2D pond)
    {
        StreetParkDuckGroupArea group = Scenes.Area<StreetParkDuckGroupArea>("Ducks", 0f, 0f, 3f, 2f);
        pond = SceneKit.Child("Pond", null, pondX, 0f).Box(2f, 2f);
        ducks = new StreetParkDuck[2];
        for (int i = 0; i < ducks.Length; i++)
        {
            ducks[i] = i == 0 ? SceneKit.Add<StreetParkMotherDuck>("MotherDuck", group.transform, -0.5f, 0f) : SceneKit.Add<StreetParkDuck>("Duck" + i, group.transform, i - 0.5f, 0f);
            ducks[i].Set("model", SceneKit.Child("Model", ducks[i].transform).transform)
                .Set("normalVisual", SceneKit.Child("Normal", ducks[i].transform))
                .Set("eatingVisual", SceneKit.Child("Eating", ducks[i].transform))
                .Set("jumpDelay", i * 0.3f);
        }
        return group.Set("duckList", new List<StreetParkDuck>(ducks)).Set("boundaries", pond);
    }

    static Transform Model(StreetParkDuck duck) => duck.transform.Find("Model");

    /// <summary>
    /// Eating is read from the active state of the Eating child wired as eatingVisual.
    /// </summary>
    static bool Eating(StreetParkDuck duck) => duck.transform.Find("Eating").gameObject.activeSelf;

    [Fact]
    public void DucksSwimToRandomPointsOfThePond()
    {
        // With the pond at x = 20, the group has to swim right to reach it.
        StreetParkDuckGroupArea group = Ducks(20f, out StreetParkDuck[] ducks, out BoxCollider2D pond);
        ItemScene.Start(group);

        EngineHost.Advance(3.5f);

        Assert.True(group.transform.position.x > 0f);
        // Swimming right flips the group to an x scale of -1, and the second duck's model shows
        // some tilt.
        Assert.Equal(-1f, group.transform.localScale.x);
        Assert.NotEqual(0f, Model(ducks[1]).localEulerAngles.z);
        EngineHost.Advance(25f);
        // After 25 more seconds, the group's position lies inside the pond collider's bounds.
        Assert.True(pond.bounds.Contains(group.transform.position));
    }

    [Fact]
    public void DucksEatWhileTheTiltedFoodBagHoversThem()
    {
        // Placing the pond at the origin keeps the group in place, under the point where the bag
        // is carried.
        StreetParkDuckGroupArea group = Ducks(0f, out StreetParkDuck[] ducks, out _);
        ActionAreaAttach bank = Scenes.Area<ActionAreaAttach>("Bank", 0f, -4f, 10f, 1f);
        StreetParkDuckFood food = Scenes.Item<StreetParkDuckFood>("DuckFood", 10501, bank, -4f, -4f);
        // TargetRotation is the tilt the bag takes while it is held.
        food.TargetRotation = new Vector3(0f, 0f, 60f);
        ItemScene.Start(bank, group);

        ItemScene.Press(new Vector2(-4f, -4f));
        // Moving over the group at (0, 0) tilts the bag to 60 degrees at once, with no time
        // advanced, and both ducks switch to their eating visual.
        ItemScene.MoveTo(new Vector2(-4f, -4f), new Vector2(0f, 0f));

        Assert.Equal(60f, food.transform.localEulerAngles.z, 2);
        Assert.True(Eating(ducks[0]) && Eating(ducks[1]));
        ItemScene.Release(new Vector2(0f, 0f));
        // Within 0.5 s of release, the bag is upright again and back at its start on the bank.
        // After 2 s in total, the mother has stopped eating.
        EngineHost.Advance(0.5f);
        Assert.Equal(0f, food.transform.localEulerAngles.z, 2);
        ItemScene.AssertAt(new Vector2(-4f, -4f), food);
        EngineHost.Advance(1.5f);
        Assert.False(Eating(ducks[0]));
    }

    [Fact]
    public void TappedDucksJumpOneAfterAnotherAndSwimOn()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("Duck", "DuckDelayed");
        StreetParkDuckGroupArea group = Ducks(20f, out StreetParkDuck[] ducks, out _);
        StreetScene.Tappable(group, 3f, 2f, hit => group.OnClick());
        ItemScene.Start(group);
        // The group first swims for 3.5 s, so the tap catches it on the way to the pond at x = 20.
        EngineHost.Advance(3.5f);

        StreetScene.Tap(group.transform.position);
        // The group is expected to hold this position while the ducks jump.
        Vector3 swimmedTo = group.transform.position;
        EngineHost.Advance(0.25f);

        // 0.25 s after the tap, the mother, with a jumpDelay of 0, is in the air, while the second
        // duck, with a jumpDelay of 0.3, has not left the water yet.
        Assert.True(Model(ducks[0]).localPosition.y > 0.5f);
        Assert.Equal(0f, Model(ducks[1]).localPosition.y);
        Assert.False(ducks[0].IsCanChangeState);
        Assert.True(sounds.IsSoundPlaying("Duck") && sounds.IsSoundPlaying("DuckDelayed"));
        Assert.Equal(swimmedTo, group.transform.position);
        // By 0.95 s both ducks can change state again, and the second duck has landed.
        EngineHost.Advance(0.7f);
        Assert.True(ducks[0].IsCanChangeState && ducks[1].IsCanChangeState);
        Assert.Equal(0f, Model(ducks[1]).localPosition.y, 3);
        // Another 0.5 s later the group swims on past the point where it stopped.
        EngineHost.Advance(0.5f);
        Assert.True(group.transform.position.x > swimmedTo.x);
    }

    [Fact]
    public void PizzaBoxOpensInAHandTogglesWhenTappedAndClosesWhenLetGo()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        Animal bear = Scenes.Animal("Bear", AnimalType.Bear, floor, 0f, -3f);
        StreetParkPizzaBox box = PizzaBox(floor, -6f, out ActionAreaAttach inside, out GameObject opened);
        ItemScene.Start(floor);

        // Dropping the box on the bear at (1.5, -1) puts it in the bear's right hand, which opens
        // it and activates the inner area.
        ItemScene.Drag(new Vector2(-6f, -3f), new Vector2(1.5f, -1f));

        Assert.Equal(bear.RightHandArea, box.CurrentArea);
        Assert.True(opened.activeSelf);
        Assert.Equal(ObjectState.Active, inside.CurrentState);
        // Each tap on the held box toggles the lid: closing it hides the Opened visual and sets
        // the inner area to InActiveAndHiding, and the next tap reopens it.
        StreetScene.Tap(new Vector2(1.8f, -0.8f));
        Assert.False(opened.activeSelf);
        Assert.Equal(ObjectState.InActiveAndHiding, inside.CurrentState);
        StreetScene.Tap(new Vector2(1.8f, -0.8f));
        Assert.True(opened.activeSelf);

        // Putting the box back on the floor closes it again.
        ItemScene.Drag(new Vector2(1.8f, -0.8f), new Vector2(-6f, -3f));

        Assert.Equal(floor, box.CurrentArea);
        Assert.False(opened.activeSelf);
    }

    [Fact]
    public void PizzaInTheBoxCanBeUnwrappedButNotWrappedUntilTakenOut()
    {
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        StreetParkPizzaBox box = PizzaBox(floor, 0f, out ActionAreaAttach inside, out _);
        ItemDraggable pizza = StreetScene.Drawn(Scenes.Item<ItemDraggable>("Pizza", 10502, floor, 5f, -3f));
        ItemScene.Start(floor);
        // This tap opens the box on the floor, so the pizza can be dropped inside.
        StreetScene.Tap(new Vector2(0f, -3f));
        pizza.EffectManager.ToggleWrap(true);

        // The inner area sits at local (0, 0.2) of a box at (0, -3), which is world (0, -2.8).
        ItemScene.Drag(new Vector2(5f, -3f), new Vector2(0f, -2.8f));

        Assert.Equal(inside, pizza.CurrentArea);
        // Inside the box, unwrapping works but wrapping again is refused; once the pizza is out,
        // wrapping works.
        pizza.EffectManager.ToggleWrap(false);
        Assert.False(pizza.IsWrapped());
        pizza.EffectManager.ToggleWrap(true);
        Assert.False(pizza.IsWrapped());
        ItemScene.Drag(new Vector2(0f, -2.8f), new Vector2(5f, -3f));
        pizza.EffectManager.ToggleWrap(true);
        Assert.True(pizza.IsWrapped());
    }

    /// <summary>
    /// Converts the 0 to 360 local z angle to the range -180 to 180; for example, 348 becomes -12,
    /// so the tilt checks can use signed angles.
    /// </summary>
    static float Angle(Transform t) => Mathf.DeltaAngle(0f, t.localEulerAngles.z);

    /// <summary>
    /// Places a spout at local (x, 1). When the start animator completes, it calls
    /// PlayStartAnimationEnd, and when the end animator completes, it calls PlayEndAnimationEnd;
    /// these callbacks move the water between states. The field name startAnimaton is used exactly
    /// as the component declares it.
    /// </summary>
    static StreetParkFountainWater Spout(StreetParkFountain fountain, float x)
    {
        StreetParkFountainWater water = SceneKit.Add<StreetParkFountainWater>("Water", fountain.transform, x, 1f);
        StreetSVGAnimator start = StreetScene.Animator("Start", water), end = StreetScene.Animator("End", water);
        start.OnComplete.AddListener(a => water.PlayStartAnimationEnd());
        end.OnComplete.AddListener(a => water.PlayEndAnimationEnd());
        return water.Set("startAnimaton", start).Set("loopAnimation", HouseItemTests.Animator("Loop", water)).Set("endAnimation", end);
    }

    [Fact]
    public void TapStartsOrEndsTheNearestFountainSpoutWithItsSound()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("Fountain");
        StreetParkFountain fountain = SceneKit.Add<StreetParkFountain>("Fountain");
        StreetParkFountainWater left = Spout(fountain, -2f), right = Spout(fountain, 2f);
        // The receiver's onTouched event forwards every raycast hit on the 6 by 3 fountain box to
        // OnTouch, which picks a spout.
        UnityEvent<DPRaycastHit> onTouched = new UnityEvent<DPRaycastHit>();
        onTouched.AddListener(fountain.OnTouch);
        fountain.Set("waters", new[] { left, right }).gameObject.Box(6f, 3f).gameObject.AddComponent<DPRaycastReceiver>().Set("onTouched", onTouched);

        // The tap at x = 1.5 is 0.5 from the right spout at x = 2 and 3.5 from the left spout at x
        // = -2, so only the right one starts.
        StreetScene.Tap(new Vector2(1.5f, 0f));

        Assert.Equal(StreetParkFountainWater.FountainWaterState.start, right.waterState);
        Assert.True(sounds.IsSoundPlaying("Fountain"));
        EngineHost.Advance(0.3f);
        // Within 0.3 s the start animation has completed and moved the spout to its loop state;
        // the left spout never left stopped.
        Assert.Equal(StreetParkFountainWater.FountainWaterState.loop, right.waterState);
        Assert.Equal(StreetParkFountainWater.FountainWaterState.stopped, left.waterState);
        // A second tap on a looping spout moves it to end and stops the sound at once, and 0.3 s
        // later it is stopped.
        StreetScene.Tap(new Vector2(1.5f, 0f));
        Assert.Equal(StreetParkFountainWater.FountainWaterState.end, right.waterState);
        Assert.False(sounds.IsSoundPlaying("Fountain"));
        EngineHost.Advance(0.3f);
        Assert.Equal(StreetParkFountainWater.FountainWaterState.stopped, right.waterState);
    }

    [Fact]
    public void FrogBlinksAndPlaysItsClickAnimationWhenTapped()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("Frog");
        ActionArea pond = Scenes.Area<ActionArea>("Pond", 0f, 0f, 6f, 2f);
        StreetParkFrog frog = SceneKit.Add<StreetParkFrog>("Frog", pond.transform, 2f, 0f);
        StreetSVGAnimator click = StreetScene.Animator("Click", frog), blink = StreetScene.Animator("Blink", frog);
        frog.Set("click", click).Set("blink", blink).Set("lookAround", StreetScene.Animator("LookAround", frog));
        StreetScene.Tappable(frog, 1f, 1f, hit => frog.PlayClickAnimation());
        int blinks = 0;
        // Counts completed blink animations, to show the frog blinks on its own while idle.
        blink.OnComplete.AddListener(a => blinks++);
        ItemScene.Start(pond);

        EngineHost.Advance(8f);

        // Eight seconds of idle time must produce at least two blinks.
        Assert.True(blinks >= 2);
        StreetScene.Tap(new Vector2(2f, 0f));
        // The tap shows and plays the click animation, hides the blink animation, and starts the
        // frog sound.
        Assert.True(click.gameObject.activeSelf && click.isPlaying);
        Assert.False(blink.gameObject.activeSelf);
        Assert.True(sounds.IsSoundPlaying("Frog"));
    }

    [Fact]
    public void SeesawTiltsToTheTakenSeatAndRocksWithTwo()
    {
        // The seesaw sounds are registered so the seesaw can play them; this test does not check
        // them.
        StreetScene.SceneSounds("Seesaw1", "Seesaw2");
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        Animal cat = Scenes.Animal("Cat", AnimalType.Cat, floor, -8f, -3f);
        Scenes.Animal("Pig", AnimalType.Pig, floor, 8f, -3f);
        StreetParkSeesaw seesaw = SceneKit.Add<StreetParkSeesaw>("Seesaw", null, 0f, 1f);
        Transform body = SceneKit.Child("Body", seesaw.transform).transform;
        // The seats are children of Body, so they turn with it; the left seat is at local (-3,
        // 0.5).
        ActionAreaAttachSlot left = Scenes.Area<ActionAreaAttachSlot>("SeatLeft", -3f, 0.5f, 1.5f, 1f, body);
        ActionAreaAttachSlot right = Scenes.Area<ActionAreaAttachSlot>("SeatRight", 3f, 0.5f, 1.5f, 1f, body);
        // The seesaw is added to the floor's PossessedObjects.
        floor.PossessedObjects.Add(seesaw.Set("seesawBody", body).Set("ownedAreas", new List<ActionArea> { left, right }));
        ItemScene.Start(floor);

        // The cat is dropped straight onto the left seat's world position and shows a happy face.
        ItemScene.Drag(new Vector2(-8f, -3f), left.transform.position);

        Assert.Equal(AnimalFaceType.Happy, cat.AnimalVisual.GetAnimalFaceType());
        EngineHost.Advance(1.5f);
        // With one rider, the body settles at 12 degrees while the left seat turns -12, which
        // keeps the seat level.
        Assert.Equal(12f, Angle(body), 1);
        Assert.Equal(-12f, Angle(left.transform), 1);
        ItemScene.Drag(new Vector2(8f, -3f), right.transform.position);
        // Both extremes start at 0, so a seesaw resting on one side cannot pass: over 60 steps it
        // must swing past -11 and past +11.
        float lowest = 0f, highest = 0f;
        for (int i = 0; i < 60; i++)
        {
            EngineHost.Step();
            lowest = Mathf.Min(lowest, Angle(body));
            highest = Mathf.Max(highest, Angle(body));
        }
        Assert.True(lowest < -11f && highest > 11f);
    }

    [Fact]
    public void SlideCarriesAnAnimalDownIntoTheLinkArea()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("Slide");
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        Animal cat = Scenes.Animal("Cat", AnimalType.Cat, floor, -8f, -3f);
        StreetParkSlide slide = SceneKit.Add<StreetParkSlide>("Slide");
        // The slide sits at the origin, so the Top slot at local (-2, 3) is also the world drop
        // point. The landing area at (5, -3) links to the floor.
        ActionAreaAttachSlot top = Scenes.Area<ActionAreaAttachSlot>("Top", -2f, 3f, 1.5f, 1.5f, slide.transform);
        ActionAreaLink landing = Scenes.Area<ActionAreaLink>("Landing", 5f, -3f, 2f, 2f, slide.transform).Set("linkedArea", floor);
        Transform end = SceneKit.Child("End", slide.transform, 3f, 0f).transform, exit = SceneKit.Child("Exit", slide.transform, 4f, -1f).transform;
        floor.PossessedObjects.Add(slide.Set("slideEndPoint", end).Set("slideExitPoint", exit).Set("slideItemEndPoint", end).Set("slideItemExitPoint", exit)
            .Set("ownedAreas", new List<ActionArea> { top, landing }));
        ItemScene.Start(floor);

        ItemScene.Drag(new Vector2(-8f, -3f), new Vector2(-2f, 3f));

        // Right after the drop, the slide sound plays and the cat has already moved right of the
        // top slot.
        Assert.True(sounds.IsSoundPlaying("Slide"));
        Assert.True(cat.transform.position.x > -2f);
        // After 2.5 s the cat is back on the floor near the landing, between x = 4 and 6, the top
        // slot is free again, and the sound has stopped.
        EngineHost.Advance(2.5f);
        Assert.Equal(floor, cat.CurrentArea);
        Assert.InRange(cat.transform.position.x, 4f, 6f);
        Assert.False(top.IsSlotTaken());
        Assert.False(sounds.IsSoundPlaying("Slide"));
    }

    [Fact]
    public void SpringAirplaneBouncesAndSpinsItsPropellerWhileRidden()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("SpringRider");
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        Scenes.Animal("Pig", AnimalType.Pig, floor, -8f, -3f);
        StreetParkSpringAirplane plane = SceneKit.Add<StreetParkSpringAirplane>("Airplane");
        Transform seat = SceneKit.Child("Seat", plane.transform, 0f, 1f).transform, propeller = SceneKit.Child("Propeller", plane.transform, 1f, 1.5f).transform;
        // The saddle sits 0.5 above the seat at (0, 1), so the rider is dropped at world (0, 1.5).
        ActionAreaAttachSlot saddle = Scenes.Area<ActionAreaAttachSlot>("Saddle", 0f, 0.5f, 1.5f, 1f, seat);
        SpriteRenderer spring = SceneKit.Add<SpriteRenderer>("Spring", plane.transform);
        // A plain 100 by 100 texture gives the spring a sprite.
        spring.sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
        floor.PossessedObjects.Add(plane.Set("seatTransform", seat).Set("springTransform", spring.transform).Set("airscrewTransform", propeller)
            .Set("ownedAreas", new List<ActionArea> { saddle }));
        ItemScene.Start(floor);

        ItemScene.Drag(new Vector2(-8f, -3f), new Vector2(0f, 1.5f));
        // lowest starts at the seat's rest height of 1. Over 30 steps the seat must dip below 0.6,
        // the spring must shrink vertically, and the propeller must turn more than 90 degrees.
        float lowest = 1f, turned = 0f;
        for (int i = 0; i < 30; i++)
        {
            EngineHost.Step();
            lowest = Mathf.Min(lowest, seat.localPosition.y);
            turned = Mathf.Max(turned, Mathf.Abs(Angle(propeller)));
        }

        Assert.True(lowest < 0.6f);
        Assert.True(spring.transform.localScale.y < 1f);
        Assert.True(turned > 90f);
        Assert.True(sounds.IsSoundPlaying("SpringRider"));
        // After the rider leaves, 2 s is enough for the seat to return to 1, the propeller to
        // return to 0 and the sound to stop.
        ItemScene.Drag(saddle.transform.position, new Vector2(-8f, -3f));
        EngineHost.Advance(2f);
        Assert.Equal(1f, seat.localPosition.y, 3);
        Assert.Equal(0f, Angle(propeller), 1);
        Assert.False(sounds.IsSoundPlaying("SpringRider"));
    }

    [Fact]
    public void SkateRidesWithAnAnimalAndStopsAtTheMiddleWithoutLeavingItsSound()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("Rollerskate");
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        Animal cat = Scenes.Animal("Cat", AnimalType.Cat, floor, -8f, -3f);
        StreetParkSkate skate = Scenes.Area<StreetParkSkate>("Skate", 0f, 1f, 1.5f, 1f);
        Animation ride = skate.gameObject.AddComponent<Animation>();
        ride.clip = new AnimationClip { name = "Ride", wrapMode = UnityEngine.WrapMode.Loop };
        // The clip fires PlayToMiddle at 0.5 s; this is the point where the skate is expected to
        // come to rest.
        ride.clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "PlayToMiddle" });
        skate.Set("animation", ride);
        ItemScene.Start(floor, skate);
        // Before anyone rides, the clip is held at a speed of 0.
        Assert.Equal(0f, ride["Ride"].speed);

        ItemScene.Drag(new Vector2(-8f, -3f), new Vector2(0f, 1f));

        EngineHost.Advance(1f);
        Assert.Equal(1f, ride["Ride"].speed);
        Assert.True(sounds.IsSoundPlaying("Rollerskate"));
        Assert.Equal(AnimalFaceType.Happy, cat.AnimalVisual.GetAnimalFaceType());
        // The cat gets off, on and off again. One second later the ride is paused with its time at
        // 0.5 modulo 1, the point of the PlayToMiddle event, and the sound has stopped.
        ItemScene.Drag(new Vector2(0f, 1f), new Vector2(-8f, -3f));
        ItemScene.Drag(new Vector2(-8f, -3f), new Vector2(0f, 1f));
        ItemScene.Drag(new Vector2(0f, 1f), new Vector2(-8f, -3f));
        EngineHost.Advance(1f);
        Assert.Equal(0f, ride["Ride"].speed);
        Assert.Equal(0.5f, ride["Ride"].time % 1f, 1);
        Assert.False(sounds.IsSoundPlaying("Rollerskate"));
    }

    [Fact]
    public void VendingMachineStoresADroppedItemAndGivesItOut()
    {
        SoundPlayer sounds = StreetScene.SceneSounds("VendingMachine");
        ActionAreaAttach floor = Scenes.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        StreetParkVendingMachineArea machine = Scenes.Area<StreetParkVendingMachineArea>("VendingMachine", 5f, 2f, 2f, 2f);
        Transform shelf = SceneKit.Child("Shelf0", machine.transform, 0f, 0.5f).transform;
        // The machine waits a duration of 1 s before giving an item out to the floor. The two
        // shelves are at local y = 0.5 and -0.5, and the exit is at -1.5.
        machine.Set("duration", 1f).Set("targetActionArea", floor).Set("exitPoint", SceneKit.Child("Exit", machine.transform, 0f, -1.5f).transform)
            .Set("positionPoints", new[] { shelf, SceneKit.Child("Shelf1", machine.transform, 0f, -0.5f).transform })
            .Set("cloudEffect", StreetScene.Effect(machine, out GameObject cloud));
        // The button is at local (1.6, 0) of a machine at (5, 2), so the tap at world (6.6, 2)
        // calls DropItem.
        StreetScene.Tappable(SceneKit.Child("Button", machine.transform, 1.6f, 0f).transform, 0.5f, 0.5f, hit => machine.DropItem());
        ItemDraggable drink = Scenes.Item<ItemDraggable>("Drink", 10503, floor, 0f, -3f);
        ItemScene.Start(floor, machine);

        ItemScene.Drag(new Vector2(0f, -3f), new Vector2(5f, 2f));

        // The dropped drink becomes inactive inside the machine and sits on the first shelf.
        Assert.Equal(machine, drink.CurrentArea);
        Assert.Equal(ObjectState.InActive, drink.CurrentState);
        ItemScene.AssertAt(shelf.position, drink);
        StreetScene.Tap(new Vector2(6.6f, 2f));
        Assert.True(cloud.activeSelf);
        Assert.True(sounds.IsSoundPlaying("VendingMachine"));
        // After 1.5 s, which is past the 1 s duration, the drink is back on the floor and active,
        // and the cloud is gone.
        EngineHost.Advance(1.5f);
        Assert.Equal(floor, drink.CurrentArea);
        Assert.Equal(ObjectState.Active, drink.CurrentState);
        Assert.False(cloud.activeSelf);
    }

    /// <summary>
    /// Builds a pizza box on the floor at x. Its inner attach area sits at local (0, 0.2) with a
    /// size of 0.8 by 0.4. The lid is a DoorMechanism that swaps between the Opened and Closed
    /// visuals and controls the inner area, which the box also lists as its own area.
    /// </summary>
    static StreetParkPizzaBox PizzaBox(ActionAreaAttach floor, float x, out ActionAreaAttach inside, out GameObject opened)
    {
        StreetParkPizzaBox box = StreetScene.Drawn(Scenes.Item<StreetParkPizzaBox>("PizzaBox", 10500, floor, x, -3f));
        opened = StreetScene.Hidden("Opened", box);
        inside = Scenes.Area<ActionAreaAttach>("Inside", 0f, 0.2f, 0.8f, 0.4f, box.transform);
        DoorMechanism lid = SceneKit.Add<DoorMechanism>("Lid", box.transform)
            .Set("openedVisual", opened).Set("closedVisual", SceneKit.Child("Closed", box.transform))
            .Set("innerAreas", new List<ActionArea> { inside });
        return box.Set("doorMechanism", lid).Set("ownedAreas", new List<ActionArea> { inside });
    }
}
