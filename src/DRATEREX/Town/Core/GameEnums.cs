/*
 * Declares the identifiers shared across the town game. It holds per-scene item enums, scene enums
 * spaced by hundreds, purchase product ids grouped by area, and small interfaces that scene
 * objects implement for saving, sorting, initialising, floating and blocking area colliders.
 * Nothing here holds state or runs logic; other code switches on these values and calls through
 * these interfaces. Most enums give every member an explicit integer, so a member keeps its number
 * when members are reordered, and a new member should take an unused number rather than reuse one.
 * Where no member is 0, default(T) is a value with no name.
 */
using System;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Numbered from 1 to 63 without gaps, so default(House1Items) is 0, which names no item, and
    /// the next new item would take 64.
    /// </summary>
    public enum House1Items
    {
        Flower = 1,
        Book = 2,
        Chair = 3,
        CookingPan = 4,
        FoodPlate = 5,
        DrinkingGlass = 6,
        FishFood = 7,
        Iron = 8,
        Umbrella = 9,
        Candle = 10,
        Towel = 11,
        Basket = 12,
        ToothBrushCup = 13,
        ToothBrush = 14,
        Paper = 15,
        Ipad = 16,
        AlarmClock = 17,
        Phone = 18,
        Laptop = 19,
        Football = 20,
        Dumbell = 21,
        WashingLiquid = 22,
        WashingSponge = 23,
        Spatula1 = 24,
        Spatula2 = 25,
        Broom = 26,
        WaterBucket = 27,
        TeaGlass = 28,
        TeaPlate = 29,
        TeaPot = 30,
        Salt = 31,
        Pepper = 32,
        WateringCan = 33,
        Key = 34,
        Box = 35,
        Coin = 36,
        Hat1 = 37,
        Hat2 = 38,
        Star = 39,
        Ball1 = 40,
        Ball2 = 41,
        Ball3 = 42,
        Ball4 = 43,
        Robot = 44,
        BigBox = 45,
        Chest = 46,
        RockingHorse = 47,
        XmasTree = 48,
        Hat3 = 49,
        Hat4 = 50,
        Hat5 = 51,
        Shampoo = 52,
        ShowerGel = 53,
        OldPhoneHead = 54,
        ToothPaste = 55,
        Vase = 56,
        SmallPlant1 = 57,
        Spoon = 58,
        Knive = 59,
        Fork = 60,
        Plate = 61,
        SmallPlant2 = 62,
        SmallPlant3 = 63
    }

    /// <summary>
    /// Flower, Book and Chair are 1, 2 and 3 here, as in House1Items, PostofficeItems,
    /// SupermarketItems, ParkItems and RestaurantItems, so casting between these enums through int
    /// keeps those three aligned.
    /// </summary>
    public enum House2Items
    {
        Flower = 1,
        Book = 2,
        Chair = 3
    }

    /// <summary>
    /// [Serializable] lets Unity store this struct inside a serialized field, so a product list per
    /// GameType can be filled in from the Inspector.
    /// </summary>
    [Serializable]
    public struct IAPItemGroup
    {
        public Games GameType;
        public IAPItem[] items;
    }

    /// <summary>
    /// Product ids are blocked by area in hundreds: street 0-8, mall 100-113 and holiday 200-207,
    /// so the value divided by 100 gives the block, e.g. MallArcade 110 gives 1. None is -1,
    /// outside every block, but default(IAPItemType) is 0, which is StreetSupermarket, so an unset
    /// field reads as a real product rather than None.
    /// </summary>
    public enum IAPItemType
    {
        //Street
        None = -1,
        StreetSupermarket = 0,
        StreetPark = 1,
        StreetBundle01 = 2,
        StreetRestaurant = 3,
        StreetBundle02 = 4,
        StreetPoliceStation = 5,
        StreetSchool = 6,
        StreetBundle03 = 7,
        StreetSchoolAndPolicePack = 8,
        // Mall
        MallClothingStore = 100,
        MallPetShop = 101,
        MallCinema = 102,
        MallHairSalon = 103,
        MallCostumes = 104,
        MallInstruments = 105,
        MallStorePack01 = 106,
        MallStorePack02 = 107,
        MallCostumeAndInstrumentPack = 108,
        MallBundle01 = 109,
        MallArcade = 110,
        MallPlayground = 111,
        MallBundle02 = 112,
        MallStorePack03 = 113,
        // Holiday Town
        HolidayMountain = 200,
        HolidayForest = 201,
        HolidayDeepSea = 202,
        HolidaySpa = 203,
        HolidaySwimmingPool = 204,
        HolidayPackExplore = 205,
        HolidayPackRelax = 206,
        HolidayBundle01 = 207
    }

    /// <summary>
    /// Implementers expose one call that sets their area collider state from a single bool,
    /// overriding whatever state they would otherwise choose.
    /// </summary>
    public interface IAreaColliderBlocker
    {
        void ForceToSetAreaColliderState(bool bDisplayState);
    }

    /// <summary>
    /// Update and Reset take no arguments, so they can only act on a transform the implementation
    /// has stored, for example one received through SetTransform.
    /// </summary>
    public interface IFloatingBehaviour
    {
        void SetTransform(UnityEngine.Transform t);
        void Update();
        void Reset();
    }

    public interface IInitializeable
    {
        void Initialize();
    }

    /// <summary>
    /// Values fall into hundreds blocks (0-1, 100-109, 200-201), with None at -1; since
    /// default(InstrumentType) is 0, an unset field means Violin, not None.
    /// </summary>
    public enum InstrumentType
    {
        Violin = 0,
        Piano = 1,
        Bongo = 100,
        Cello = 101,
        Glockenspiel = 102,
        Guitar = 103,
        Trumpet = 104,
        GoldenViolin = 105,
        HighDrum = 106,
        LowDrum = 107,
        Ukelele = 108,
        StemMic = 109,
        Saxophone = 200,
        ElectricPiano = 201,
        None = -1
    }

    public interface IInstrument
    {
        InstrumentType GetInstrumentType();
    }

    public interface IMusicPlayer
    {
        void Instantiate();
        void ToggleDayNight(bool day);
    }

    /// <summary>
    /// GetSaveData returns the same SaveData type that ApplySaveData accepts, so data read from an
    /// object can be handed back later through ApplySaveData.
    /// </summary>
    public interface ISaveable
    {
        SaveableObject GetSaveableObject();
        SaveData GetSaveData();
        void ApplySaveData(SaveData data);
        HierarchyData GetHierarchyData();
    }

    /// <summary>
    /// Adds one setter to the inherited GetSortingLayerValue and GetOrderInLayer getters, so layer
    /// and order change together in a single call.
    /// </summary>
    public interface ISortingProxy : ZenvoRix.IDPRaycastReceiverSortingProxy
    {
        void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder);
    }

    /// <summary>
    /// Values are distinct powers of two, so several densities fit in one int with bitwise OR, e.g.
    /// LowerThanWater | HigherThanWater is 5; the enum has no [Flags] attribute, so ToString on
    /// such a combination prints the number.
    /// </summary>
    public enum ItemDraggableDensity
    {
        LowerThanWater = 1,
        Float = 2,
        HigherThanWater = 4
    }

    /// <summary>
    /// Also powers of two, from 1 to 8, so a set of sizes packs into one int, e.g. Animal | ItemBig
    /// is 5 and all four together are 15.
    /// </summary>
    public enum ItemDraggableSize
    {
        Animal = 1,
        ItemSmall = 2,
        ItemBig = 4,
        ItemHuge = 8       
    }

    /// <summary>
    /// Pairs a rotation kind with a Y angle; [Serializable] lets Unity keep it in serialized fields
    /// so each item's rotation can be set in the Inspector.
    /// </summary>
    [Serializable]
    public struct ItemRotationConfig
    {
        public ItemRotationType itemRotationType;
        public float rotationY;
    }

    /// <summary>
    /// Numbers run from 0 to 8 and then jump to 10 for Drag; 9 has no name, so casting 9 to this
    /// enum gives an unnamed value.
    /// </summary>
    public enum ItemRotationType
    {
        Normal = 0,
        Ground = 1,
        Box = 2,
        LeftHand = 3,
        RightHand = 4,
        Hat = 5,
        TableUpsideDown = 6,
        TableFaceLeft = 7,
        BagOnWall = 8,
        Drag = 10
    }

    /// <summary>
    /// The callback receives the ItemDraggable concerned, so one handler can serve many items and
    /// tell which one triggered it.
    /// </summary>
    public delegate void ItemTweenerCallback(ItemDraggable item);

    public enum JigsawTypeEnum
    {
        RedDinosaur = 0,
        GreenDinosaur = 1,
        HoopaFlyer = 2,
    }

    /// <summary>
    /// Wraps an SVGAsset array in a [Serializable] struct so Unity can serialize it as a field.
    /// </summary>
    [Serializable]
    public struct LoaderAnimationData
    {
        public SVGImporter.SVGAsset[] animation;
    }

    public enum MallArcadeItems
    {
        GameCoin = 1,
        GameTicket = 2,
        Hammer = 3
    }

    public enum MallCinemaItems
    {
        PopCorn = 1,
        CottonHead = 2,
        CottonHead2 = 3,
        CotonCandyStick1 = 4,
        CotonCandyStick2 = 5,
        PopCornBox = 6,
        Ticket = 7,
        FilmReelGrey = 8,
        FilmReelBlue = 9,
        FilmReelRed = 10,
        FilmReelOrange = 11,
        FilmReelYellow = 12,
        GreenBox = 13,
        Bolt = 14,
        Sword = 15
    }

    /// <summary>
    /// Unlike the other item enums, this one names 0 as Empty, so default(MallClothesStoreItems)
    /// reads as Empty.
    /// </summary>
    public enum MallClothesStoreItems
    {
        Empty = 0,
        PottedPlant2 = 1
    }

    public enum MallHairSalonItems
    {
        HairSpray = 1,
        HairScissors = 2,
        Towel = 3,
        BottleSpray = 4,
        HairComb = 5,
        ElectricShaver = 6,
        HairDryer = 7,
        Scissors = 8,
        PottedPlant = 9,
        PottedPlant2 = 10
    }

    public enum MallPetStoreItems
    {
        Pet = 1,
        PetPoop = 2,
        PetNecklace = 3,
        PetCarrier = 4,
        PetBeds = 5,
        PetFood = 6,
        PetToyBone = 7,
        WoolBall = 8,
        BubbleBlower = 9,
        PetComb = 10,
        PetBrush = 11,
        PetHairDryer = 12,
        PetToyFrisbee = 13,
        PetToyCarrot = 14,
        PetFeatherToy = 15,
        PetMedicineBottle = 16,
        PetSyringe = 17,
        PetMedicineBag = 18,
        PetMilkBottle = 19,
        PetToyThermometer = 20,
        PetFoodBowlBlue = 21,
        PetFoodBowlRed = 22,
        PetFoodBowlGreen = 23,
        PetStoreShoppingBasket = 24,
        PetPoopShovel = 25,
        PetToyMouse = 26
    }

    public enum MallPlayGroundItems
    {
        PetEgg01 = 1,
        PetEggTop01 = 2,
        PetEgg02 = 3,
        PetEggTop02 = 4,
        PetEgg03 = 5,
        PetEggTop03 = 6,
        OceanBall01 = 7,
        OceanBall02 = 8,
        OceanBall03 = 9,
        OceanBall04 = 10,
        OceanBall05 = 11,
        RedDinosaurJigSaw01 = 12,
        RedDinosaurJigSaw02 = 13,
        RedDinosaurJigSaw03 = 14,
        RedDinosaurJigSaw04 = 15,
        RedDinosaurJigSaw05 = 16,
        RedDinosaurJigSaw06 = 17,
        RedDinosaurJigSaw07 = 18,
        RedDinosaurJigSaw08 = 19,
        RedDinosaurJigSaw09 = 20,
        SmallDinosaur01 = 21,
        SmallDinosaur02 = 22,
        SmallDinosaur03 = 23,
        SmallDinosaur04 = 24,
        AfricanDrum01 = 25,
        AfricanDrum02 = 26,
        GreenGrass01 = 27,
        GreenGrass02 = 28,
        Basket = 29,
        Drumstick = 30,
        SmallDinosaur05 = 31,
        Tumbler = 32
    }

    /// <summary>
    /// Scenes are spaced 100 apart from Start at 0, with Dummy at 9900, far above the rest.
    /// StreetScenes and PetsScenes use the same layout, so one number means a different scene in
    /// each enum, e.g. 100 is ShoppingMall, House1 or AmusementPark.
    /// </summary>
    public enum MallScenes
    {
        Start = 0,
        ShoppingMall = 100,
        ClothesStore = 200,
        ToyStore = 300,
        HairSalon = 400,
        PetStore = 500,
        Cinema = 600,
        Arcade = 700,
        PlayGround = 800,
        Dummy = 9900
    }

    public enum MallShoppingMallItems
    {
        WrappingPaper = 1,
        CameraPicture = 2,
        PlucheToy = 3,
        SodaCup = 4,
        Pallet = 5,
        Microphone = 6,
        Balloon = 7,
        Ukelele = 8,
        UkeleleBox = 9
    }

    public enum MallToyStoreItems
    {
        ToyStoreBasket = 1,
        Ship = 2,
        BabyPacifier = 3,
        BabyRattle = 4,
        BrickPink = 5,
        BrickRed = 6,
        BrickYellow = 7,
        BrickOrange = 8,
        BrickBlue = 9,
        BrickGreen = 10,
        BlockA = 11,
        BlockB = 12,
        BlockC = 13,
        ToyDuck = 14,
        ToyHippo = 15,
        ToyPig = 16,
        ToyFrog = 17,
        ToyElephant = 18,
        ToyBee = 19,
        ToyPenguin = 20,
        ToyBear = 21,
        ToyPuffer = 22,
        ToyFox = 23,
        RubberDucky = 24,
        Bongo = 25,
        Cello = 26,
        Glockenspiel = 27,
        Guitar = 28,
        Trumpet = 29,
        ToyCar = 30,
        GoldenViolin = 31,
        GoldenViolinPart = 32,
        GlockenspielStick = 33,
        ToyArrow = 34,
        ToyBow = 35,
        ToyRobot = 36,
        StackingTubeStick = 37,
        ToyCarBlue = 38,
        ToyCarRed = 39,
        ToyEggBall = 40,
        StackingTubeRed = 41,
        StackingTubeBlue = 42,
        StackingTubeGreen = 43,
        StackingTubeYellow = 44,
        Tennis = 45,
        ToyStoreBoxRosy = 46,
        ToyStoreBoxPink = 47,
        ToyStoreBoxGreen = 48,
        SmallHouse_01 = 49,
        SmallHouse_02 = 50,
        SmallHouse_03 = 51,
        SmallHouse_04 = 52,
        SmallHouse_05 = 53,
        SmallHouse_06 = 54,
        SmallTree = 55,
        BigToyBear = 56,
        ToySoldier = 57,
        ToyUFO = 58,
        LetterBox = 59,
        Cane = 60,
        Bouquet = 61,
        Scepter = 62
    }

    /// <summary>
    /// Active is 0, so a default ObjectState is Active; InActiveAndHiding is a value of its own,
    /// not InActive combined with anything.
    /// </summary>
    public enum ObjectState
    {
        Active = 0,
        InActive = 1,
        InActiveAndHiding = 2
    }

    public enum ParkItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3,
        DuckFood = 4,
        PicknickBasket = 5,
        PizzaBox = 6,
        ItemFoodIcecreamCone = 7
    }

    /// <summary>
    /// Has only Dummy = 0, which is also its default value; PetsFairtaleRideItems and
    /// PetsFirstAidCenterItems below have the same shape.
    /// </summary>
    public enum PetsAmusementParkItems
    {
        Dummy = 0
    }

    public enum PetsEnchantedCafeItems
    {
        HatchableEgg = 0
    }

    public enum PetsFairtaleRideItems
    {
        Dummy = 0
    }

    public enum PetsFirstAidCenterItems
    {
        Dummy = 0
    }

    /// <summary>
    /// Values do not follow name order. HotleRoom11 to HotleRoom13 sit at 23-25, after the cake
    /// items at 11-22, so a room's number matches its value only up to HotleRoom10.
    /// </summary>
    public enum PetsPetResortItems
    {
        HotleRoom01 = 1,
        HotleRoom02 = 2,
        HotleRoom03 = 3,
        HotleRoom04 = 4,
        HotleRoom05 = 5,
        HotleRoom06 = 6,
        HotleRoom07 = 7,
        HotleRoom08 = 8,
        HotleRoom09 = 9,
        HotleRoom10 = 10,
        CakeMold = 11,
        CakePastryBag = 12,
        BigCake = 13,
        CakeDecoration = 14,
        CakeBowl = 15,
        CookieMold = 16,
        StarCookie = 17,
        HeartCookie = 18,
        BearCookie = 19,
        BlueCupCake = 20,
        GreenCupCake = 21,
        Cupcake = 22,
        HotleRoom11 = 23,
        HotleRoom12 = 24,
        HotleRoom13 = 25,
        RoomRoof01 = 26,
        RoomRoof02 = 27,
        RoomRoof03 = 28,
        RoomRoof04 = 29,
        PetBlueBox = 30,
        CakeSieve = 31,
        CakeStirrer = 32,
        CakeWhish = 33,
        CakeCandy = 34,
        PoopBag = 35
    }

    public enum PetsScenes
    {
        Start = 0,
        AmusementPark = 100,
        PetResort = 200,
        FirstAidCenter = 300,
        EnchantedCafe = 400,
        FairtaleRide = 500,
        Dummy = 9900
    }

    /// <summary>
    /// IOS is 0, so default(PlatformType) is IOS.
    /// </summary>
    public enum PlatformType
    {
        IOS = 0,
        GOOGLE = 1,
        AMAZON = 2,
        HUAWEI = 3
    }

    public enum PoliceStationItems
    {
        PrisonerCard = 1,
        PrisonKey = 2,
        Wanted = 3,
        Megaphone = 4,
        DiamondRing = 5,
        WaterGun = 6,
        Badge = 7,
        WalkieTalkie = 8,
        Flashlight = 9,
        GoldBar = 10,
        MagnifyingGlass = 11,
        MoneyBag = 12,
        DonutsBox = 13,
        PrisonLock = 14
    }

    public enum PostofficeItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3
    }

    public enum RestaurantItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3,
        Violin = 4,
        ViolinPart = 5,
        CookingPan1 = 6,
        CookingPan2 = 7,
        CookingPan1Top = 8,
        PottedPlant = 9
    }

    public enum SchoolItems
    {
        ExamPaper = 1,
        School_Box1 = 2,
        School_Box2 = 3,
        Gypsum1 = 4,
        Gypsum2 = 5,
        Gypsum3 = 6,
        Cuvette1 = 7,
        Cuvette2 = 8,
        Cuvette3 = 9,
        Cuvette4 = 10,
        Cuvette5 = 11,
        Cuvette6 = 12,
        School_Ferule = 13,
        AutoPencil = 14,
        GreenPencil = 15,
        BluePencil = 16,
        TrilateralRuler = 17,
        SchoolWorldGlobe = 18,
        SchoolBag01 = 19,
        SchoolBag02 = 20,
        SchoolBag03 = 21,
        SchoolBag04 = 22,
        SchoolBag05 = 23,
        SchoolBag06 = 24,
        SchoolBag07 = 25,
        SchoolBag08 = 26,
        SchoolBag09 = 27
    }

    /// <summary>
    /// Categories are spaced 100 apart, from Animal at 100 to ItemCannonBall at 900; no member is
    /// 0, so default(SharedType) names nothing.
    /// </summary>
    public enum SharedType
    {
        Animal = 100,
        ItemCloth = 200,
        ItemFood = 300,
        ItemGlasses = 400,
        ItemBook = 500,
        ItemHat = 600,
        ItemFlower = 700,
        ItemBlot = 800,
        ItemCannonBall = 900
    }

    public enum Street1Items
    {
        Car = 1,
        NotUsed = 2,
        BasketBall = 3,
        Scooter = 4
    }

    public enum StreetScenes
    {
        Start = 0,
        House1 = 100,
        House2 = 200,
        Restaurant = 300,
        Supermarket = 400,
        Postoffice = 500,
        Park = 600,
        Street1 = 700,
        PoliceStation = 800,
        School = 900,
        Dummy = 9900
    }

    public enum SupermarketItems
    {
        Flower = 1,
        Book = 2,
        Chair = 3,
        ShoppingBasket = 4,
        ShoppingCart = 5,
        FoodPlate = 6,
        BreadBasket = 7,
        ToyBall = 8,
        Water = 9,
        Milk = 10,
        MilkChocolate = 11,
        MilkStrawberry = 12,
        JuiceBanana = 13,
        JuiceBlackberry = 14,
        JuiceOrange = 15,
        SodaBlue = 16,
        SodaGreen = 17,
        SodaRed = 18,
        WashingPowder = 19,
        ToiletPaper = 20,
        Toothpaste = 21,
        ShanpooYellow = 22,
        ShanpooGreen = 23,
        ToothbrushPink = 24,
        ToothbrushBlue = 25,
        ToothbrushYellow = 26,
        BabyShoppingCart = 27,
        Money = 28,
        CoffeePot = 29,
        CoffeeCup = 30,
        FlowerVase = 31
    }

    /// <summary>
    /// Day here and Normal in TownSeason are 0, so unset TimeState and TownSeason values read as
    /// Day and Normal.
    /// </summary>
    public enum TimeState
    {
        Day = 0,
        Night = 1
    }

    public enum TownSeason
    {
        Normal = 0,
        Halloween = 1
    }

    public interface ITownCPHelper
    {
        void Setup();

        void ChangeAction(CrosspromotionAction action);
    }

    public enum WrapEffectType
    {
        TakeAwayBox = 0,
        ShoppingMallGiftBlue = 1,
        ShoppingMallGiftGreen = 2,
        ShoppingMallGiftOrange = 3,
        ShoppingMallGiftYellow = 4
    }

    /// <summary>
    /// Members have no explicit numbers, so ONCE is 0, LOOP is 1 and PING_PONG is 2, and reordering
    /// them changes their values. UnityEngine also declares a WrapMode, so code that imports both
    /// namespaces must qualify the name.
    /// </summary>
    public enum WrapMode
    {
        ONCE,
        LOOP,
        PING_PONG
    }
}
