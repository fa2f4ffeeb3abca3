/*
 * Every column of these records is a Sql2Cs Variant<T>, which pairs a value with whether the
 * database gave NULL. A Variant built for NULL holds default(T) in Value, so 0 read through Value
 * or the implicit conversion can't be told from NULL without IsNull. The implicit conversion reads
 * Value, so it throws on a column left as a null reference. BoxesInfo.GetByBoxId shows the usual
 * path: StaticDb.Instance.box gives a record by id, and its columns are copied out through Value.
 */
using System.Collections.Generic;
using Sql2Cs;

// Records of the static database, one class per table
namespace StaticData
{
    [System.Serializable]
    public class item
    {
        public Variant<int> id;
        public Variant<int> vehicle_id;
        public Variant<int> weapon_id;
        public Variant<int> custom_item_id;
        public Variant<int> count;
        public Variant<int> upgrade_armor;
        public Variant<int> upgrade_engine;
        public Variant<int> upgrade_gun;
        public Variant<int> upgrade_tower;
        public Variant<int> upgrade_track;
    }

    [System.Serializable]
    public class vehicle
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<int> grade;
        public Variant<int> parts_to_craft;
        public Variant<int> is_hard_price;
        public Variant<int> price;
        public Variant<int> hardness;
        public Variant<int> damage;
        public Variant<int> speed;
        public Variant<int> attackspeed;
        public Variant<float> gold_mult;
    }

    [System.Serializable]
    public class custom_item
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<int> grade;
        public Variant<int> parts_to_craft;
        public Variant<int> is_hard_price;
        public Variant<int> price;
        public Variant<int> type;
    }

    [System.Serializable]
    public class box
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<int> open_time;
        public Variant<int> open_cost;
        /// <summary>
        /// GetByBoxId copies gold_min and gold_max unchanged into m_goldMin and m_goldMax, and
        /// weapons_min and weapons_max into m_weaponsMin and m_weaponsMax; a NULL column gives 0.
        /// </summary>
        public Variant<int> gold_min;
        public Variant<int> gold_max;
        public Variant<int> weapons_min;
        public Variant<int> weapons_max;
        /// <summary>
        /// The six vehicles_ and custom_items_ columns become the common, rare and legendary counts
        /// of BoxesInfo's m_vehicles and m_customItems, in that order.
        /// </summary>
        public Variant<int> vehicles_common;
        public Variant<int> vehicles_rare;
        public Variant<int> vehicles_legendary;
        public Variant<int> custom_items_common;
        public Variant<int> custom_items_rare;
        public Variant<int> custom_items_legendary;
    }

    [System.Serializable]
    public class levelup
    {
        public Variant<int> id;
        public Variant<int> xp;
    }

    [System.Serializable]
    public class weapon
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<string> description;
        public Variant<int> level;
        public Variant<int> is_hard_price;
        public Variant<int> price;
        public Variant<int> bullet_id;
        public Variant<int> bullets_count;
        public Variant<int> bullets_per_attack;
        public Variant<float> cooldown;
        public Variant<float> reload_time;
        public Variant<int> weapon_slot_type_id;
        public Variant<int> weapon_type_id;
        public Variant<float> shoot_delay;
        public Variant<float> scatter;
        public Variant<float> scatter_in_move;
        public Variant<float> reticle_zoom;
    }

    [System.Serializable]
    public class bullet
    {
        public Variant<int> id;
        public Variant<int> interactor_id;
        public Variant<int> interactor2_id;
        public Variant<float> interactor2_time;
        public Variant<int> power;
        public Variant<int> power2;
        public Variant<float> explosion_radius;
        public Variant<float> life_time;
        public Variant<float> speed;
    }

    [System.Serializable]
    public class interactor
    {
        public Variant<int> id;
        public Variant<int> is_damage;
    }

    // A special offer sold through the app store: money and items
    [System.Serializable]
    public class bundles
    {
        public Variant<int> id;
        public Variant<string> name;
        public Variant<string> store_id;
        public Variant<int> hard_money;
        public Variant<int> soft_money;
        public Variant<int> customitem_id1;
        public Variant<int> customitem_id2;
        public Variant<int> customitem_id3;
        public Variant<int> weapon_id1;
        public Variant<int> weapon_id2;
        public Variant<int> weapon_id3;
        public Variant<int> vehicle_id1;
        public Variant<int> vehicle_id2;
        public Variant<int> vehicle_id3;
    }
}

namespace StaticData.Data
{
    // The tables the reception server replicates to the client (Rc2Cl_UpdateStaticDb)
    [System.Serializable]
    public class ReplicateTables
    {
        /// <summary>
        /// Each of the four dictionaries is keyed by long and starts empty rather than null, so a
        /// new ReplicateTables can be filled or enumerated straight away.
        /// </summary>
        public Dictionary<long, bullet> bullet = new Dictionary<long, bullet>();
        public Dictionary<long, interactor> interactor = new Dictionary<long, interactor>();
        public Dictionary<long, vehicle> vehicle = new Dictionary<long, vehicle>();
        public Dictionary<long, weapon> weapon = new Dictionary<long, weapon>();
    }
}
