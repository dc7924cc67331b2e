/*
 * Sends gameplay analytics events through ThinkingAnalyticsAPI. Each Track_ method writes all its
 * arguments into one dictionary kept per event, then sends it under the event name. Start turns on
 * automatic tracking and publishes the instance. Until Start runs, Instance is null, which is why
 * callers such as AdventureController check it before tracking.
 */
using System.Collections.Generic;
using UnityEngine;
using ThinkingAnalytics;
using Debug = UnityEngine.Debug;
//上传事件
//Track_事件名(事件所必须的参数)


public class TA : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, so it refers to the last TA object whose Start ran.
    /// </summary>
    private static TA instance;

    public static TA Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Each event dictionary is reused on every call. The -1.0f, "null" and false values are
    /// placeholders, and every key is overwritten in its Track_ method before sending, so these
    /// defaults are never sent.
    /// </summary>
    private Dictionary<string, object> UPGRADE = new Dictionary<string, object>()
    {
        {"equipment_name",        "null"},
        {"upgrade_level",         -1.0f},
        {"gem_number",            -1.0f}
    };

    /// <summary>
    /// The key strings become the event's property names, so changing one changes the property the
    /// event carries.
    /// </summary>
    private Dictionary<string, object> SKILL = new Dictionary<string, object>()
    {
        {"level_number",          -1.0f},
        {"diamond_number",        -1.0f},
        {"skill_name",            "null"},
        {"skill_level",           -1.0f}
    };

    /// <summary>
    /// REBORN and DEATH carry the same three properties but are sent under different event names.
    /// </summary>
    private Dictionary<string, object> REBORN = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "diamond_number",       -1.0f},
        { "remaining_reborn",     -1.0f}
    };

    private Dictionary<string, object> BEGIN = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "diamond_number",       -1.0f},
        { "reamining_health",     -1.0f},
        { "rope_length",          -1.0f}
    };

    private Dictionary<string, object> SUCCEED = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "diamond_number",       -1.0f},
        { "reamining_health",     -1.0f},
        { "new_record",           false}
    };


    private Dictionary<string, object> ROPESHORT = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "diamond_number",       -1.0f},
        { "reamining_health",     -1.0f},
        { "need_distance",        -1.0f}
    };

    /// <summary>
    /// Filled by Track_ADVENTURE when an adventure popup closes; the ignore flag marks a right
    /// button that closes without a second panel.
    /// </summary>
    private Dictionary<string, object> ADVENTURE = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "diamond_number",       -1.0f},
        { "reamining_health",     -1.0f},
        { "adventure_id",         -1.0f},
        { "is_ignore",            false}
    };

    private Dictionary<string, object> HURT = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "reamining_health",     -1.0f},
        { "map_id",               -1.0f}
    };

    private Dictionary<string, object> DEATH = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "diamond_number",       -1.0f},
        { "remaining_reborn",     -1.0f}
    };

    private Dictionary<string, object> GAMEOVER = new Dictionary<string, object>
    {
        { "level_number",         -1.0f},
        { "diamond_number",       -1.0f},
        { "remaining_reborn",     -1.0f},
        { "get_gem_number",       -1.0f},
        { "over_way",             "null"}
    };

    /// <summary>
    /// Each parameter is stored under the key of the same name and then sent, so a call always
    /// sends the full set of properties for its event.
    /// </summary>
    public void Track_UPGRADE(string equipment_name, float upgrade_level, float gem_number)
    {
        UPGRADE["equipment_name"] = equipment_name;
        UPGRADE["upgrade_level"] = upgrade_level;
        UPGRADE["gem_number"] = gem_number;
        ThinkingAnalyticsAPI.Track("UPGRADE", UPGRADE);
    }

    /// <summary>
    /// All numeric parameters are float, so integer counts from callers arrive as floats in the
    /// event.
    /// </summary>
    public void Track_SKILL(float level_number, float diamond_number, string skill_name, float skill_level)
    {
        SKILL["level_number"] = level_number;
        SKILL["diamond_number"] = diamond_number;
        SKILL["skill_name"] = skill_name;
        SKILL["skill_level"] = skill_level;
        ThinkingAnalyticsAPI.Track("SKILL", SKILL);
    }

    public void Track_REBORN(float level_number, float diamond_number, float remaining_reborn)
    {
        REBORN["level_number"] = level_number;
        REBORN["diamond_number"] = diamond_number;
        REBORN["remaining_reborn"] = remaining_reborn;
        ThinkingAnalyticsAPI.Track("REBORN", REBORN);
    }

    public void Track_BEGIN(float level_number, float diamond_number, float reamining_health, float rope_length)
    {
        BEGIN["level_number"] = level_number;
        BEGIN["diamond_number"] = diamond_number;
        BEGIN["reamining_health"] = reamining_health;
        BEGIN["rope_length"] = rope_length;
        ThinkingAnalyticsAPI.Track("BEGIN", BEGIN);
    }

    public void Track_SUCCEED(float level_number, float diamond_number, float reamining_health, bool new_record)
    {
        SUCCEED["level_number"] = level_number;
        SUCCEED["diamond_number"] = diamond_number;
        SUCCEED["reamining_health"] = reamining_health;
        SUCCEED["new_record"] = new_record;
        ThinkingAnalyticsAPI.Track("SUCCEED", SUCCEED);
    }

    public void Track_ROPESHORT(float level_number, float diamond_number, float reamining_health, float need_distance)
    {
        ROPESHORT["level_number"] = level_number;
        ROPESHORT["diamond_number"] = diamond_number;
        ROPESHORT["reamining_health"] = reamining_health;
        ROPESHORT["need_distance"] = need_distance;
        ThinkingAnalyticsAPI.Track("ROPESHORT", ROPESHORT);
    }

    /// <summary>
    /// AdventureController passes the player's GemNum+1 as level_number and the config id plus one
    /// as adventure_id.
    /// </summary>
    public void Track_ADVENTURE(float level_number, float diamond_number, float reamining_health, float adventure_id, bool is_ignore)
    {
        ADVENTURE["level_number"] = level_number;
        ADVENTURE["diamond_number"] = diamond_number;
        ADVENTURE["reamining_health"] = reamining_health;
        ADVENTURE["adventure_id"] = adventure_id;
        ADVENTURE["is_ignore"] = is_ignore;
        ThinkingAnalyticsAPI.Track("ADVENTURE", ADVENTURE);
    }


    /// <summary>
    /// HURT is the only event here without diamond_number.
    /// </summary>
    public void Track_HURT(float level_number, float reamining_health, float map_id)
    {
        HURT["level_number"] = level_number;
        HURT["reamining_health"] = reamining_health;
        HURT["map_id"] = map_id;
        ThinkingAnalyticsAPI.Track("HURT", HURT);
    }

    public void Track_DEATH(float level_number, float diamond_number, float remaining_reborn)
    {
        DEATH["level_number"] = level_number;
        DEATH["diamond_number"] = diamond_number;
        DEATH["remaining_reborn"] = remaining_reborn;
        ThinkingAnalyticsAPI.Track("DEATH", DEATH);
    }

    /// <summary>
    /// over_way is the one free-text property besides equipment_name and skill_name.
    /// </summary>
    public void Track_GAMEOVER(float level_number, float diamond_number, float remaining_reborn, float get_gem_number, string over_way)
    {
        GAMEOVER["level_number"] = level_number;
        GAMEOVER["diamond_number"] = diamond_number;
        GAMEOVER["remaining_reborn"] = remaining_reborn;
        GAMEOVER["get_gem_number"] = get_gem_number;
        GAMEOVER["over_way"] = over_way;
        ThinkingAnalyticsAPI.Track("GAMEOVER", GAMEOVER);
    }

    void Start()
    {
        // Automatic tracking of all built-in event types is turned on before the instance is
        // published.
        ThinkingAnalyticsAPI.EnableAutoTrack(AUTO_TRACK_EVENTS.ALL);

        Debug.Log("TA start");

        instance = this;
    }
}
