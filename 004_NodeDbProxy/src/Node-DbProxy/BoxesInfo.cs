namespace MMO.DbProxy.StaticData.Boxes
{
    // What opening a box gives, from its record of the box table: gold and consumables in a range, and
    // parts of vehicles and of custom items (hats) by grade
    public class BoxesInfo
    {
        public class GradesCount
        {
            public int m_commonCount;
            public int m_rareCount;
            public int m_legendaryCount;
        }

        public int m_goldMin;
        public int m_goldMax;
        public int m_weaponsMin;
        public int m_weaponsMax;
        public GradesCount m_vehicles = new GradesCount();
        public GradesCount m_customItems = new GradesCount();

        public static BoxesInfo GetByBoxId(int boxId)
        {
            global::StaticData.box record = StaticDb.Instance.box[boxId];
            BoxesInfo info = new BoxesInfo();
            info.m_goldMin = record.gold_min.Value;
            info.m_goldMax = record.gold_max.Value;
            info.m_weaponsMin = record.weapons_min.Value;
            info.m_weaponsMax = record.weapons_max.Value;
            info.m_vehicles.m_commonCount = record.vehicles_common.Value;
            info.m_vehicles.m_rareCount = record.vehicles_rare.Value;
            info.m_vehicles.m_legendaryCount = record.vehicles_legendary.Value;
            info.m_customItems.m_commonCount = record.custom_items_common.Value;
            info.m_customItems.m_rareCount = record.custom_items_rare.Value;
            info.m_customItems.m_legendaryCount = record.custom_items_legendary.Value;
            return info;
        }
    }
}
