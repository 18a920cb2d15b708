/*
 * Holds the element tag names, attribute names and one special target value used for the engine's
 * XML content, so that each spelling is defined in one place.
 */
namespace WelvaRa.Engine.Xml
{
    /// <summary>
    /// Every member is a const, so its value is copied into any code that references it when that
    /// code is compiled; changing a spelling here means rebuilding that code and editing the XML
    /// content to match.
    /// </summary>
    public class Names
    {
        /// <summary>
        /// XML names are case-sensitive, so each tag must match the content's capitalisation
        /// exactly; for example, "ClickEvents" will not match "clickEvents".
        /// </summary>
        public const string TAG_LOCATION = "Location";
        public const string TAG_QUEST = "Quest";
        public const string TAG_CLICKEVENTS = "ClickEvents";
        public const string TAG_ENTEREVENTS = "EnterEvents";
        public const string TAG_EVENT = "Event";
        public const string TAG_TRANSITION = "Transition";
        public const string TAG_MENU = "Menu";
        public const string TAG_NODE = "Node";
        public const string TAG_TEXT = "Text";
        public const string TAG_INTERACTIONS = "Interactions";
        public const string TAG_MENUITEM = "MenuItem";
        public const string TAG_TITLE = "Title";
        public const string TAG_DESCRIPTION = "Description";
        public const string TAG_OBJECTIVE = "Objective";
        public const string TAG_REWARD = "Reward";
        /// <summary>
        /// Several tags come in pairs that differ only by a trailing "s", such as Task and Tasks or
        /// Slide and Slides; the two names in each pair are different elements, so using the wrong
        /// one refers to a different element.
        /// </summary>
        public const string TAG_TASK = "Task";
        public const string TAG_TASKS = "Tasks";
        public const string TAG_LOCATIONOBJECT = "LocationObject";
        public const string TAG_EXITS = "Exits";
        public const string TAG_EXIT = "Exit";
        public const string TAG_CUTSCENE = "CutScene";
        public const string TAG_SLIDE = "Slide";
        public const string TAG_SLIDES = "Slides";
        public const string TAG_IMAGE = "Image";
        public const string TAG_VOICEOVER = "Voiceover";
        public const string TAG_VOICEOVERS = "Voiceovers";
        public const string TAG_TREASURE = "Treasure";
        public const string TAG_CATEGORY = "Category";
        public const string TAG_COLLECTION = "Collection";
        public const string TAG_TREASURES = "Treasures";
        public const string TAG_SPAWNCATEGORY = "SpawnCategory";
        public const string TAG_HONEYSTONES = "Honeystones";
        public const string TAG_HONEYSTONE = "Honeystone";
        public const string TAG_VARIATION = "Variation";
        public const string TAG_CREDITS = "Credits";
        public const string TAG_GROUP = "Group";
        public const string TAG_NAME = "Name";
        public const string TAG_LOCALIZATION = "Localization";
        public const string TAG_ACHIEVEMENT = "Achievement";
        public const string TAG_ACHIEVEMENTS = "Achievements";
        public const string TAG_LOCATIONSBOUNDS = "LocationsBounds";
        public const string TAG_HINT = "Hint";

        
        /// <summary>
        /// Attribute names use lower camel case, unlike the capitalised tags above; for example,
        /// "displayName" and "locationName".
        /// </summary>
        public const string ATTRIBUTE_TEXT = "text";
        public const string ATTRIBUTE_TARGET = "target";
        public const string ATTRIBUTE_LABEL = "label";
        public const string ATTRIBUTE_SOUND = "sound";
        public const string ATTRIBUTE_ACTION = "action";
        public const string ATTRIBUTE_CONDITION = "condition";
        public const string ATTRIBUTE_NAME = "name";
        public const string ATTRIBUTE_TITLE = "title";
        public const string ATTRIBUTE_MUSIC = "music";
        public const string ATTRIBUTE_DISPLAYNAME = "displayName";
        public const string ATTRIBUTE_LOCATIONNAME = "locationName";
        public const string ATTRIBUTE_SLIDESCOUNT = "slidesCount";
        public const string ATTRIBUTE_PATH = "path";
        public const string ATTRIBUTE_ID = "id";
        public const string ATTRIBUTE_REWARDMIN = "rewardMin";
        public const string ATTRIBUTE_REWARDMAX = "rewardMax";
        public const string ATTRIBUTE_COLLECTIONREWARD = "collectionReward";
        public const string ATTRIBUTE_VALUE = "value";
        public const string ATTRIBUTE_REQUIRESCOUNT = "requiresCount";
        public const string ATTRIBUTE_DIFFICULTY = "difficulty";
        public const string ATTRIBUTE_HEADER = "header";
        public const string ATTRIBUTE_KEY = "key";
       
        public const string ATTRIBUTE_LEFTBOUND = "leftBound";
        public const string ATTRIBUTE_RIGHTBOUND = "rightBound";
       
        /// <summary>
        /// Unlike every other constant here, this is a value rather than an element or attribute
        /// name; its text "End" matches none of the tag names above.
        /// </summary>
        public const string TARGET_END = "End";
    }
}
