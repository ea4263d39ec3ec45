/*
 * Builds the unit choices for a troop-donation popup tied to one chat message. Init resets the
 * shared donation counters on PopUpUnitContext, then adds one unit context per sold unit. Each
 * unit context points back to this popup so that SendUnit can update its siblings.
 */
using System;
using System.Collections.Generic;
using EZData;
using generated.com.albevex.orbix.clan.messages;
using IoC;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PopUpSendTroopsContext : Context
{
    [Inject] public IGameDataManager GameDataManager { private get; set; }
    [Inject] public INdataContextFactory NDataContextFactory { private get; set; }
    [Inject] public IUserProfileManager UserProfileManager { private get; set; }

    /// <summary>
    /// publisherId, donatedTroops and parentMessage must be set before Init reads them.
    /// </summary>
    public int publisherId;
    public List<int> donatedTroops;
    public ChatMessageContext parentMessage;

    public PopUpSendTroopsContext()
    {
    }

    #region Play

    private readonly Collection<PopUpUnitContext> _privateUnits = new Collection<PopUpUnitContext>();

    public Collection<PopUpUnitContext> Units
    {
        get
        {
            return this._privateUnits;
        }
    }
    #endregion Play

    #region Methods

    public void Init()
    {
        Units.Clear();
        // For example, a capacity of 20 with 5 received leaves 15 space, and a limit of 5 with 2
        // donated leaves 3 sends; both counters are static and shared by all unit contexts.
        PopUpUnitContext.unitsReceivedAllow = parentMessage.TroopsCapacity - parentMessage.TroopsReceived;
        PopUpUnitContext.unitsSendAllow = (int) GameDataManager.GetCommonData("ChatTroopsDonateLimit") - donatedTroops.Count;
        foreach (var unit in GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap()))
        {
            // A per-iteration copy, so each lambda captures its own unit.
            var unit1 = unit;
            if (!unit.IsSold)
                continue;
            // limitByRequester comes before LeftCount in the initializer because the LeftCount
            // setter reads it to pick colors.
            Units.Add(NDataContextFactory.Build<PopUpUnitContext>(() => new PopUpUnitContext
            {
                parentPopUp = this,
                limitByRequester = PopUpUnitContext.unitsReceivedAllow < unit1.BarracksSpace,
                unitType = unit1.TypeID,
                memberId = publisherId,
                LeftCount = UserProfileManager.GetTrainedUnitCount(unit1.TypeID),
                DonateCount = donatedTroops.FindAll((u) => u == unit1.TypeID).Count,
                Icon = unit1.Icon + "_normal"
            }));
        }
    }
    #endregion Methods
}
