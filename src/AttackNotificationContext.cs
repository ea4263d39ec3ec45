/*
 * Turns a list of recent battles against the player into bound notification rows and a cup total.
 * Init sorts the battles newest first and adds one AttackerContext per battle with name, level and
 * relative time. It also sums the cups the battles moved.
 */
using System;
using System.Collections.Generic;
using EZData;
using generated.com.albevex.orbix.messages.structures;
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.utils;
using UnityEngine;

public class AttackNotificationContext : Context
{
    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IGameManager GameManager { private get; set; }

    private readonly Property<string> _privateCupsProperty = new Property< string > ();
    public Property<string> CupsProperty {
        get { return _privateCupsProperty; }
    }

    public string CupsTotal {
        get { return CupsProperty.GetValue (); }
        set { CupsProperty.SetValue (value); }
    }

    private readonly Collection<AttackerContext> _privateAttackers = new Collection< AttackerContext > (false);
    public Collection< AttackerContext > Attackers {
        get { return _privateAttackers; }
    }

    /// <summary>
    /// A null array makes the List constructor throw. An empty array adds no rows and sets
    /// CupsTotal to "0". Rows are appended and not cleared here, so ClearAllCollections is what
    /// empties Attackers.
    /// </summary>
    public void Init(BattleInfo[] lastAttacks)
    {
        var list = new List<BattleInfo>(lastAttacks);
        // Comparing b to a sorts start times in descending order, which puts the most recent
        // attack first.
        list.Sort(delegate(BattleInfo a, BattleInfo b)
        {
            return b.start.CompareTo(a.start);
        });
        foreach(var bi in list)
        {
            var attacker = new AttackerContext()
            {
                Name = bi.enemyName,
                Level = UserProfileHelper.GetLevelOfExp(bi.enemyExp),
                Timestamp = AlbevexHelper.GetTime(GameManager.GetLoginTime() - bi.start, true, "{0}{1}{2}{3}") + " " 
                    + Localization.Localize("AgoLabel")
            };

            Attackers.Add(attacker);
        }

        int cupsTotal = 0;
        foreach(var e in list)
        {
            // Each delta is negated before summing. For example, deltas of -5 and -3 give a total
            // of 8.
            cupsTotal += -e.deltaCups;
        }
        CupsTotal = cupsTotal.ToString();
    }

    public class AttackerContext : Context
    {
        private readonly Property<string> _privateNameProperty = new Property<string>();
        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        private readonly Property<int> _privateLevelProperty = new Property<int>();
        public Property<int> LevelProperty
        {
            get { return _privateLevelProperty; }
        }

        public int Level
        {
            get { return LevelProperty.GetValue(); }
            set { LevelProperty.SetValue(value); }
        }

        private readonly Property<string> _privateTimeProperty = new Property<string>();
        public Property<string> TimeProperty
        {
            get { return _privateTimeProperty; }
        }

        public string Timestamp
        {
            get { return TimeProperty.GetValue(); }
            set { TimeProperty.SetValue(value); }
        }
    }

    private void ClearAllCollections()
    {
        Attackers.Clear();
    }
}
