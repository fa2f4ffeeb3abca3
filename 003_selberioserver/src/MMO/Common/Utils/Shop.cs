namespace MMO.Common.Utils
{
    public static class Shop
    {
        // the money packs the store sells, and the two starter packs
        public static readonly int[] Packs = { 500, 1200, 2500, 6500, 14000, 777, 888 };

        // The pack a purchase's token names (String.Hash of the account's token and the pack), 0 if none
        public static int GetMoneyFromHash(string token, string hash)
        {
            foreach (int pack in Packs)
            {
                if (String.Hash(token + pack.ToString()) == hash)
                    return pack;
            }
            return 0;
        }
    }
}
