/*
 * Ids for every food and consumable item. Basic ingredients and props hold explicit values 1 to
 * 45, prepared dishes start at 100, and CottonHead follows the dishes. Because the ingredient
 * values are explicit, those ids stay fixed even if entries are reordered.
 */
namespace DRATEREX.Town.Core
{
	public enum FoodItemTypes
	{
        // Main Food
        Rice = 1,
		Pasta = 2,
		Tomato = 3,
		Cheese = 4,
		Wrap = 5,

        // Vegetable
		Lettuce = 6,
        Bread = 7,
		Potato = 8,
		Egg = 9,
		Spinach = 10,
		Cauliflower = 11,
		Mushroom = 12,
        Tofu = 13,
		Broccoli = 14,
		
        //Fruit
		Chocolate = 15,
		Orange = 16,
		Banana = 17,
		Apple = 18,
		Watermelon = 19,
		Grapes = 20,

        //Desert
		Cake = 21,
		Candy = 22,
		Cookie = 23,
		Pie = 24,
		Donut = 25,

        //Drinking item
		Milk = 26,
		Water = 27,
		Fruitjuice = 28,
		Sodacan = 29,
		IceCream = 30,
		IceCreamBall = 31,
		IceCreamCone = 32,
		PetFoodWrapped = 33,
        PetFoodUnWrapped = 34,

        //snack
		Popcorn = 35,
        PetMedicineBottle = 36,

        //Decoration
        BBQ = 37,
        SnowManNose = 38,
        ShakeDecoration = 39,
        CannonBall = 40,
        DIYCake = 41,
        Cupcake = 42,
        DIYStarCookie = 43,
        DIYBearCookie=44,
        DIYHeartCookie = 45,

        /// <summary>
        /// Only BreadWithFriedEgg has an explicit value; the dishes after it count up by one, so
        /// VeggieSalad is 126 and CottonHead 127. Inserting a dish mid-list shifts every later
        /// value, including any value stored as an integer.
        /// </summary>
        BreadWithFriedEgg =100,
        BroccoliCheeseStuffedMushroomCaps,
        BroccoliWithCheeseCasserole,
        BrownRiceWithMushroom,
        Burrito,
        CauliflowerBroccoliBalls,
        CauliflowerCheeseOcenDish,
        CauliflowerStampot,
        CheeseCroissant,
        FriedRice,
        MacAndCheese,
        Murtabak,
        MushroomSpinachQuiche,
        PastaBolognese,
        Pizza,
        PotatoAndEggSalad,
        PotatoSpinachPancakes,
        RoundBreadSandwich,
        ShiitakeMushroomLettuceWraps,
        SpaghettiWithTofuMeatballs,
        SpanishPoachedEggsInTomatoSauce,
        SpinachOmelet,
        SpinachPasta,
        TofuBurger,
        TofuCurry,
        TofuTacos,
        VeggieSalad,
		
        //other
        CottonHead
	}
}
