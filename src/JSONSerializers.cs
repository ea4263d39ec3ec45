/*
 * Converts a BattleInfo to a flat JSON object and back with NGUIJson. Every value is written as a
 * string, and the two int arrays are themselves JSON-encoded into strings. Reading therefore
 * parses each scalar with Parse and decodes the arrays a second time. The reader tolerates a
 * missing enemyExp, clan data and battleId; any other missing key throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class JSONSerializers
{
    public static string SerializeBattleInfo(generated.com.albevex.orbix.messages.structures.BattleInfo battleInfo)
    {
        // Clan name and emblem are always written, even for enemyClanId 0; the reader ignores them
        // in that case.
        Dictionary<string, string> serializedObject = new Dictionary<string, string>
        {
            { "start", battleInfo.start.ToString() },
            { "enemyId", battleInfo.enemyId.ToString() },
            { "enemyExp", battleInfo.enemyExp.ToString() },
            { "enemyName", battleInfo.enemyName },
            { "enemyCups", battleInfo.enemyCups.ToString() },
            { "damage", battleInfo.damage.ToString() },
            { "deltaCups", battleInfo.deltaCups.ToString() },
            { "starsCount", battleInfo.starsCount.ToString() },
            { "enemyClanId", battleInfo.enemyClanId.ToString() },
            { "clanName", battleInfo.enemyClanName },
            { "clanEmblem", battleInfo.enemyClanEmblem.ToString() },
            { "battleId", battleInfo.battleId.ToString() }
        };

        ArrayList unitDrops = new ArrayList();
        foreach (int unit in battleInfo.droppedUnits) {   
            unitDrops.Add(unit);
        }
        // Stored as a JSON string inside the outer object, not as a nested array.
        serializedObject.Add("unitDrops", NGUIJson.jsonEncode(unitDrops));

        ArrayList lootedResources = new ArrayList();
        foreach (int resource in battleInfo.lootedResources) {
            lootedResources.Add(resource);
        }
        serializedObject.Add("lootedResources", NGUIJson.jsonEncode(lootedResources));

        return NGUIJson.jsonEncode(serializedObject);
    }

    public static generated.com.albevex.orbix.messages.structures.BattleInfo DeserializeBattleInfo(string json)
    {
        generated.com.albevex.orbix.messages.structures.BattleInfo battleInfo = new generated.com.albevex.orbix.messages.structures.BattleInfo();

        // A missing key reads as null on a Hashtable, so each unguarded read below throws
        // NullReferenceException when its field is absent. A document that is not a JSON object
        // makes parsedObject null, and the first read fails.
        Hashtable parsedObject = NGUIJson.jsonDecode(json) as Hashtable;

        battleInfo.start = int.Parse(parsedObject["start"].ToString());
        battleInfo.enemyId = int.Parse(parsedObject["enemyId"].ToString());
        if (parsedObject.ContainsKey("enemyExp")) {
            battleInfo.enemyExp = int.Parse(parsedObject["enemyExp"].ToString());
        }
        battleInfo.enemyName = parsedObject["enemyName"].ToString();
        battleInfo.enemyCups = int.Parse(parsedObject["enemyCups"].ToString());

        // Second decode, because the array arrives as a string value; an empty list gives a
        // zero-length array.
        ArrayList droppedUnits = NGUIJson.jsonDecode(parsedObject["unitDrops"].ToString()) as ArrayList;

        battleInfo.droppedUnits = new int[droppedUnits.Count];
        int i = 0;
        foreach(var droppedUnit in droppedUnits) {
            battleInfo.droppedUnits[i++] = int.Parse(droppedUnit.ToString()); 
        }

        ArrayList lootedResources = NGUIJson.jsonDecode(parsedObject["lootedResources"].ToString()) as ArrayList;

        battleInfo.lootedResources = new int[lootedResources.Count];
        i = 0;
        foreach (var lootedResource in lootedResources) {
            battleInfo.lootedResources[i++] = int.Parse(lootedResource.ToString());
        }

        // damage and starsCount are narrow types; a stored value outside the short or byte range
        // throws OverflowException.
        battleInfo.damage = short.Parse(parsedObject["damage"].ToString());
        battleInfo.deltaCups = int.Parse(parsedObject["deltaCups"].ToString());
        battleInfo.starsCount = byte.Parse(parsedObject["starsCount"].ToString());

        battleInfo.enemyClanId = int.Parse(parsedObject["enemyClanId"].ToString());
        // Clan name and emblem are read only for a nonzero clan id that has a clanName entry;
        // otherwise they keep the new object's defaults.
        if (battleInfo.enemyClanId != 0 && parsedObject["clanName"] != null)
        {
            battleInfo.enemyClanName = parsedObject["clanName"].ToString();
            battleInfo.enemyClanEmblem = byte.Parse(parsedObject["clanEmblem"].ToString());
        }

        try
        {
            // Any failure here, whether a missing key or an unparsable value, falls back to -1
            // instead of failing the whole read.
            battleInfo.battleId = int.Parse(parsedObject["battleId"].ToString());
        }
        catch (Exception)
        {
            // Свойство сохранённого состояния battleId появилось только в версии 1.0.3
            battleInfo.battleId = -1;
        }
        return battleInfo;
    }
}
