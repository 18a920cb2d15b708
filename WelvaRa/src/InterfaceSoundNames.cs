/// <summary>
/// String constants naming user interface sounds, in two groups. The first covers progression
/// events such as achievements, honeystones, inventory items, quests, tasks and treasures. The
/// second covers the slots game, challenge wins and the honeymaking machine. Because they are
/// const, their values are copied into each use site at compile time.
/// </summary>
public static class InterfaceSoundNames {
    public const string ACHIEVEMENT_RECEIVED = "Achievement Received";
    public const string CLICK = "Click";
    public const string HONEYSTONE_FOUND = "Honeystone Found";
    public const string INVENTORY_ITEM_RECEIVED = "Inventory Item Received";
    public const string QUEST_COMPLETED = "Quest Completed";
    public const string QUEST_RECEIVED = "Quest Received";
    public const string TASK_COMPLETED = "Task Completed";
    public const string TREASURE_COLLECTION_COMPLETED = "Treasure Collection Completed";
    public const string TREASURE_FOUND = "Treasure Found";

    public const string SLOTS_BET_CHOOSE = "Slots Bet Choose";
    public const string SLOTS_LINE_BUTTON = "Slots Line Button";
    public const string SLOTS_SCORE_COUNT = "Slots Score Count";
    public const string SLOTS_SPIN = "Slots Spin";
    public const string SLOTS_SPIN_CLICK = "Slots Spin Click";
    public const string SLOTS_WIN = "Slots Winning Combination";
    public const string CHALLENGE_WIN = "Challenge Win";
    public const string HONEYMAKING_MACHINE = "Honeymaking Machine";
}
