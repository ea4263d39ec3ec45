// Chests, ships and the daily shop of the main server's stand-in (part of StubMain): each player's chests in the four
// ship slots (a won battle's chest goes to a free one), opening after the chest type's time or at once for gems, buying,
// the stars chest, and the daily shop's offers and purchases. Prices, times and contents come from the client's own
// GameDataManager over the game data file, gem prices from its ResourceHelper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.data;
using ru.albevex.orbix.world.utils;

partial class StubMain
{
    internal partial class Player
    {
        // The ship slots: a chest (its type, the town hall level it was won at, the end of its opening or 0) or null.
        public readonly ChestHeader[] chests = new ChestHeader[4];
        public DailyItemsStructure daily;
    }

    // The stars the client fills before the stars chest can be taken (ShipStarsItemViewBinding's 10).
    const int STARS_FOR_CHEST = 10;

    void Chests()
    {
        S<OpenChest>((p, m) =>
        {
            var c = Slot(p, m.chestIndex);
            if (c == null || c.openFinishTime != 0) return ERR_ARGUMENT;
            // One ship flies at a time, as the client starts them.
            if (p.chests.Any(x => x != null && x.openFinishTime > GameServer.Now())) return ERR_BUSY;
            c.openFinishTime = GameServer.Now() + OpeningTime(c);
            return OK;
        });
        R<CollectChest>((p, m) =>
        {
            var c = Slot(p, m.chestIndex);
            if (c == null || c.openFinishTime == 0 || c.openFinishTime > GameServer.Now()) return new CollectChestResponse { status = ERR_ARGUMENT };
            p.chests[m.chestIndex] = null;
            return Opened(p, c.chestTypeId, c.townhallLevel);
        });
        R<BoostOpenChest>((p, m) =>
        {
            var c = Slot(p, m.chestIndex);
            if (c == null) return new CollectChestResponse { status = ERR_ARGUMENT };
            int left = c.openFinishTime == 0 ? OpeningTime(c) : c.openFinishTime - GameServer.Now();
            if (!Spend(p, prices.GetTimeGemPrice(left))) return new CollectChestResponse { status = ERR_RESOURCES };
            p.chests[m.chestIndex] = null;
            return Opened(p, c.chestTypeId, c.townhallLevel);
        });
        R<BuyChest>((p, m) =>
        {
            int th = TownHallLevel(p);
            ChestGenData gen;
            if (!data.GetChestGen(th).TryGetValue(m.chestId, out gen) || gen.GemCost < 0) return new CollectChestResponse { status = ERR_ARGUMENT };
            if (!Spend(p, gen.GemCost)) return new CollectChestResponse { status = ERR_RESOURCES };
            return Opened(p, m.chestId, th);
        });
        R<StarsToChest>((p, m) =>
        {
            var u = p.profile;
            if (u.stars < STARS_FOR_CHEST || u.starsToChestLastTime + u.starsToChestCoolDownInHours * 3600 > GameServer.Now())
                return new CollectChestResponse { status = ERR_ARGUMENT };
            u.stars = 0;
            u.starsToChestLastTime = GameServer.Now();
            int th = TownHallLevel(p);
            var r = Opened(p, DrawChest(th), th);
            r.starsToChestCoolDownInHours = u.starsToChestCoolDownInHours;
            return r;
        });
        // The stand-in closes no clan season, so no clan award is ever earned.
        R<ClanAwardToChest>((p, m) => new CollectChestResponse { status = ERR_ARGUMENT });
        R<BuyDailyItem>((p, m) =>
        {
            var d = p.daily;
            var item = d == null ? null : DailyOffer(d, m);
            if (item == null) return new BuyDailyItemResponse { status = ERR_ARGUMENT };
            if (!Pay(p, new[] { item.GetBuyPrice(), 0, 0, 0, 0, 0, 0 })) return new BuyDailyItemResponse { status = ERR_RESOURCES };
            if (m.resource > 0)
            {
                var give = new int[7];
                give[d.resource] = item.Count;
                Give(p, give);
                d.resourceBuyCount++;
            }
            else
            {
                int card = m.commonCard > 0 ? d.commonCard : d.rareCard;
                var got = new[] { new int[0], new int[0], new int[0] };
                Count(got, card / 10000 == 2 ? CardType.SPELL : CardType.UNIT, card % 100, item.Count);
                AddCards(p, got);
                if (m.commonCard > 0) d.commonCardBuyCount++; else d.rareCardBuyCount++;
            }
            return new BuyDailyItemResponse { resource = m.resource, commonCard = m.commonCard, rareCard = m.rareCard, itemCount = item.Count };
        });
    }

    /// <summary>A new planet's card counts: an entry per unit, spell and weapon id, as the client adds cards to them.</summary>
    void NewCards(Planet pl)
    {
        pl.unitsCardCounts = new int[data.GetAllUnits().Max(u => u.TypeID) + 1];
        pl.spellsCardCounts = new int[data.GetAllSpells().Max(s => s.TypeID) + 1];
        pl.weaponsCardCounts = new int[weaponCount];
    }

    /// <summary>A won battle's chest in the first free ship slot: the type drawn for the player's town hall level; -1
    /// when every slot is taken.</summary>
    internal int WonChest(Player p)
    {
        int slot = Array.IndexOf(p.chests, null);
        if (slot < 0) return -1;
        int th = TownHallLevel(p);
        p.chests[slot] = new ChestHeader { chestTypeId = DrawChest(th), townhallLevel = th };
        return p.chests[slot].chestTypeId;
    }

    /// <summary>One of ChestGen's chest types for the town hall level, drawn by their chances.</summary>
    int DrawChest(int th)
    {
        var gens = data.GetChestGen(th).Values.ToList();
        int roll = random.Next(gens.Sum(g => g.Chance));
        foreach (var g in gens)
        {
            if (roll < g.Chance) return g.ChestType;
            roll -= g.Chance;
        }
        return gens[0].ChestType;
    }

    /// <summary>An opened chest: ChestGen's counts of epic, rare and common cards, each spread over at most its number of
    /// different cards (a count with no card of its rarity falls to the next lower one), added to the player's cards.</summary>
    CollectChestResponse Opened(Player p, int type, int th)
    {
        var gen = data.GetChestGenDate(th, type);
        var cards = Cards(p, th);
        int[] counts = { gen.Commons, gen.Rares, gen.Epics }, kinds = { gen.MaxDiffCommons, gen.MaxDiffRares, gen.MaxDiffEpics };
        var got = new[] { new int[0], new int[0], new int[0] };
        int carried = 0;
        for (int rarity = 2; rarity >= 0; rarity--)
        {
            var of = cards.Where(c => c[2] == rarity).OrderBy(c => random.Next()).Take(Math.Max(1, kinds[rarity])).ToList();
            int count = counts[rarity] + carried;
            carried = of.Count == 0 ? count : 0;
            for (int i = 0; i < count && of.Count > 0; i++) Count(got, of[i % of.Count][0], of[i % of.Count][1], 1);
        }
        AddCards(p, got);
        var chest = new Chest { chestTypeId = type, townhallLevel = th, resources = new int[7], unitCards = got[CardType.UNIT], spellCards = got[CardType.SPELL], weaponCards = got[CardType.WEAPON] };
        return new CollectChestResponse { chest = chest };
    }

    /// <summary>The cards (kind, id, rarity) a chest or the daily shop gives at a town hall level: the units, spells and
    /// weapons the data has from that level on, at a level of the player's that the client looks up to show the card (a
    /// unit the planet has no level for is at level 1, as the client reads it).</summary>
    List<int[]> Cards(Player p, int th)
    {
        var pl = p.profile.planet;
        var cards = new List<int[]>();
        foreach (var u in data.GetAllUnits())
            if (u.MinTHLevel <= th && data.GetUnit(u.TypeID, LevelOf(pl.unitsLevels, u.TypeID, 1)) != null) cards.Add(new[] { CardType.UNIT, u.TypeID, u.RareCard });
        foreach (var s in data.GetAllSpells())
            if (s.MinTHLevel <= th && data.GetSpell(s.TypeID, LevelOf(pl.spellsLevels, s.TypeID, 0)) != null) cards.Add(new[] { CardType.SPELL, s.TypeID, s.RareCard });
        for (int id = 0; id < weaponCount; id++)
        {
            var w = data.GetWeapon(id);
            if (w != null && w.MinTHLevel <= th && data.GetWeapon(id, LevelOf(pl.weaponsLevels, id, 0)) != null) cards.Add(new[] { CardType.WEAPON, id, w.RareCard });
        }
        return cards;
    }

    static int LevelOf(byte[] levels, int id, int missing)
    {
        return levels != null && id < levels.Length ? levels[id] : missing;
    }

    // Counts n cards of a kind (CardType.UNIT, SPELL, WEAPON) and id in arrays as long as the highest id given.
    static void Count(int[][] got, int kind, int id, int n)
    {
        if (got[kind].Length <= id) Array.Resize(ref got[kind], id + 1);
        got[kind][id] += n;
    }

    static void AddCards(Player p, int[][] got)
    {
        var pl = p.profile.planet;
        pl.unitsCardCounts = Added(pl.unitsCardCounts, got[CardType.UNIT]);
        pl.spellsCardCounts = Added(pl.spellsCardCounts, got[CardType.SPELL]);
        pl.weaponsCardCounts = Added(pl.weaponsCardCounts, got[CardType.WEAPON]);
    }

    static int[] Added(int[] counts, int[] add)
    {
        var r = (counts ?? new int[0]).Concat(new int[Math.Max(0, add.Length - (counts ?? new int[0]).Length)]).ToArray();
        for (int i = 0; i < add.Length; i++) r[i] += add[i];
        return r;
    }

    static ChestHeader Slot(Player p, int index)
    {
        return index >= 0 && index < p.chests.Length ? p.chests[index] : null;
    }

    int OpeningTime(ChestHeader c)
    {
        return data.GetSpaceship(c.chestTypeId).openingTimeM * 60;
    }

    /// <summary>The daily shop's offers, new each day for the player's town hall level: a resource (FISH to IRON), a
    /// common and a rare card (a common one where the data has no rare card), as DailyItemsManager decodes them: the
    /// card's id in the last two digits and 2 in the ten thousands for a spell, 1 for a unit.</summary>
    DailyItemsStructure Daily(Player p)
    {
        int now = GameServer.Now();
        if (p.daily == null || p.daily.updateTime / 86400 != now / 86400)
        {
            int th = TownHallLevel(p);
            var cards = Cards(p, th).Where(c => c[0] != CardType.WEAPON).ToList();
            var common = cards.Where(c => c[2] == 0).ToList();
            var rare = cards.Where(c => c[2] > 0).ToList();
            p.daily = new DailyItemsStructure
            {
                updateTime = now, updateTownhallLevel = th, resource = random.Next(ResourceType.FISH, ResourceType.IRON + 1),
                commonCard = DailyCard(common.Count > 0 ? common : cards), rareCard = DailyCard(rare.Count > 0 ? rare : cards)
            };
        }
        return p.daily;
    }

    int DailyCard(List<int[]> cards)
    {
        var c = cards[random.Next(cards.Count)];
        return (c[0] == CardType.SPELL ? 20000 : 10000) + c[1];
    }

    /// <summary>The offer a BuyDailyItem asks for, priced as DailyItemsManager prices it from PriceToGoldData.</summary>
    DailyItem DailyOffer(DailyItemsStructure d, BuyDailyItem m)
    {
        var g = data.GetPriceToGoldData(d.updateTownhallLevel);
        if (m.resource > 0)
        {
            int[] price = { 0, g.FishPrice, g.BreadPrice, g.MeatPrice, g.WoodPrice, g.StonePrice, g.IronPrice };
            int[] count = { 0, g.FishCount, g.BreadCount, g.MeatCount, g.WoodCount, g.StoneCount, g.IronCount };
            return new DailyItem { Price = price[d.resource], Count = count[d.resource], BuyCount = d.resourceBuyCount };
        }
        if (m.commonCard > 0) return new DailyItem { Price = g.CommonCardPrice, Count = g.CommonCardCount, BuyCount = d.commonCardBuyCount };
        if (m.rareCard > 0) return new DailyItem { Price = g.RareCardPrice, Count = g.RareCardCount, BuyCount = d.rareCardBuyCount };
        return null;
    }
}
