using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;
using Xunit;

// The park: ducks on the pond, the fountain, the frog, the pizza box, the playground and the vending machine.
public class ParkTests
{
    public ParkTests() => ItemScene.Reset();

    static StreetParkDuckGroupArea Ducks(float pondX, out StreetParkDuck[] ducks, out BoxCollider2D pond)
    {
        StreetParkDuckGroupArea group = ItemScene.Area<StreetParkDuckGroupArea>("Ducks", 0f, 0f, 3f, 2f);
        pond = SceneKit.Child("Pond", null, pondX, 0f).Box(2f, 2f);
        ducks = new StreetParkDuck[2];
        for (int i = 0; i < ducks.Length; i++)
        {
            ducks[i] = SceneKit.Add<StreetParkDuck>("Duck" + i, group.transform, i - 0.5f, 0f);
            ducks[i].Set("model", SceneKit.Child("Model", ducks[i].transform).transform)
                .Set("normalVisual", SceneKit.Child("Normal", ducks[i].transform))
                .Set("eatingVisual", SceneKit.Child("Eating", ducks[i].transform))
                .Set("jumpDelay", i * 0.3f);
        }
        return group.Set("duckList", new List<StreetParkDuck>(ducks)).Set("boundaries", pond);
    }

    static Transform Model(StreetParkDuck duck) => duck.transform.Find("Model");

    static bool Eating(StreetParkDuck duck) => duck.transform.Find("Eating").gameObject.activeSelf;

    [Fact]
    public void DucksSwimToRandomPointsOfThePond()
    {
        StreetParkDuckGroupArea group = Ducks(20f, out StreetParkDuck[] ducks, out BoxCollider2D pond);
        ItemScene.Start(group);

        EngineHost.Advance(3.5f);

        Assert.True(group.transform.position.x > 0f);
        Assert.Equal(-1f, group.transform.localScale.x);
        Assert.NotEqual(0f, Model(ducks[1]).localEulerAngles.z);
        EngineHost.Advance(25f);
        Assert.True(pond.bounds.Contains(group.transform.position));
    }

    [Fact]
    public void DucksEatWhileTheTiltedFoodBagHoversThem()
    {
        StreetParkDuckGroupArea group = Ducks(0f, out StreetParkDuck[] ducks, out _);
        ActionAreaAttach bank = ItemScene.Area<ActionAreaAttach>("Bank", 0f, -4f, 10f, 1f);
        StreetParkDuckFood food = ItemScene.Item<StreetParkDuckFood>("DuckFood", 10501, bank, -4f, -4f);
        food.TargetRotation = new Vector3(0f, 0f, 60f);
        ItemScene.Start(bank, group);

        ItemScene.Press(new Vector2(-4f, -4f));
        ItemScene.MoveTo(new Vector2(-4f, -4f), new Vector2(0f, 0f));

        Assert.Equal(60f, food.transform.localEulerAngles.z, 2);
        Assert.True(Eating(ducks[0]) && Eating(ducks[1]));
        ItemScene.Release(new Vector2(0f, 0f));
        EngineHost.Advance(0.5f);
        Assert.Equal(0f, food.transform.localEulerAngles.z, 2);
        ItemScene.AssertAt(new Vector2(-4f, -4f), food);
        EngineHost.Advance(1.5f);
        Assert.False(Eating(ducks[0]));
    }

    [Fact]
    public void TappedDucksJumpOneAfterAnotherAndSwimOn()
    {
        StreetParkDuckGroupArea group = Ducks(20f, out StreetParkDuck[] ducks, out _);
        StreetScene.Tappable(group, 3f, 2f, hit => group.OnClick());
        ItemScene.Start(group);
        EngineHost.Advance(3.5f);

        StreetScene.Tap(group.transform.position);
        Vector3 swimmedTo = group.transform.position;
        EngineHost.Advance(0.25f);

        Assert.True(Model(ducks[0]).localPosition.y > 0.5f);
        Assert.Equal(0f, Model(ducks[1]).localPosition.y);
        Assert.False(ducks[0].IsCanChangeState);
        Assert.Equal(swimmedTo, group.transform.position);
        EngineHost.Advance(0.7f);
        Assert.True(ducks[0].IsCanChangeState && ducks[1].IsCanChangeState);
        Assert.Equal(0f, Model(ducks[1]).localPosition.y, 3);
        EngineHost.Advance(0.5f);
        Assert.True(group.transform.position.x > swimmedTo.x);
    }

    [Fact]
    public void PizzaBoxOpensInAHandTogglesWhenTappedAndClosesWhenLetGo()
    {
        ActionAreaAttach floor = ItemScene.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        Animal bear = AnimalTests.Make("Bear", AnimalType.Bear, floor, 0f, -3f);
        StreetParkPizzaBox box = PizzaBox(floor, -6f, out ActionAreaAttach inside, out GameObject opened);
        ItemScene.Start(floor);

        ItemScene.Drag(new Vector2(-6f, -3f), new Vector2(1.5f, -1f));

        Assert.Equal(bear.RightHandArea, box.CurrentArea);
        Assert.True(opened.activeSelf);
        Assert.Equal(ObjectState.Active, inside.CurrentState);
        StreetScene.Tap(new Vector2(1.8f, -0.8f));
        Assert.False(opened.activeSelf);
        Assert.Equal(ObjectState.InActiveAndHiding, inside.CurrentState);
        StreetScene.Tap(new Vector2(1.8f, -0.8f));
        Assert.True(opened.activeSelf);

        ItemScene.Drag(new Vector2(1.8f, -0.8f), new Vector2(-6f, -3f));

        Assert.Equal(floor, box.CurrentArea);
        Assert.False(opened.activeSelf);
    }

    [Fact]
    public void PizzaInTheBoxCanBeUnwrappedButNotWrappedUntilTakenOut()
    {
        ActionAreaAttach floor = ItemScene.Area<ActionAreaAttach>("Floor", 0f, -3f, 30f, 2f);
        StreetParkPizzaBox box = PizzaBox(floor, 0f, out ActionAreaAttach inside, out _);
        ItemDraggable pizza = StreetScene.Drawn(ItemScene.Item<ItemDraggable>("Pizza", 10502, floor, 5f, -3f));
        ItemScene.Start(floor);
        StreetScene.Tap(new Vector2(0f, -3f));
        pizza.EffectManager.ToggleWrap(true);

        ItemScene.Drag(new Vector2(5f, -3f), new Vector2(0f, -2.8f));

        Assert.Equal(inside, pizza.CurrentArea);
        pizza.EffectManager.ToggleWrap(false);
        Assert.False(pizza.IsWrapped());
        pizza.EffectManager.ToggleWrap(true);
        Assert.False(pizza.IsWrapped());
        ItemScene.Drag(new Vector2(0f, -2.8f), new Vector2(5f, -3f));
        pizza.EffectManager.ToggleWrap(true);
        Assert.True(pizza.IsWrapped());
    }

    static StreetParkPizzaBox PizzaBox(ActionAreaAttach floor, float x, out ActionAreaAttach inside, out GameObject opened)
    {
        StreetParkPizzaBox box = StreetScene.Drawn(ItemScene.Item<StreetParkPizzaBox>("PizzaBox", 10500, floor, x, -3f));
        opened = StreetScene.Hidden("Opened", box);
        inside = ItemScene.Area<ActionAreaAttach>("Inside", 0f, 0.2f, 0.8f, 0.4f, box.transform);
        DoorMechanism lid = SceneKit.Add<DoorMechanism>("Lid", box.transform)
            .Set("openedVisual", opened).Set("closedVisual", SceneKit.Child("Closed", box.transform))
            .Set("innerAreas", new List<ActionArea> { inside });
        return box.Set("doorMechanism", lid).Set("ownedAreas", new List<ActionArea> { inside });
    }
}
