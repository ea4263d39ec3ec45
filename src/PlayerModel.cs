/*
 * Keeps the player's display name and resource lists in a PlayerContext view model. The
 * constructor seeds the name from the profile manager. AddResourceGroup rebuilds every resource
 * collection from a merged, sorted type list by calling AddResource for each entry, and
 * AddResource records the type and files its new ResourceContext under food, material or gold.
 * ChangeResourceValue and ChangeResourceMaxValue only update contexts that are already in
 * viewModel.Resources. ChangeName defers its writes to a callback that it hands to the game
 * manager.
 */
using System;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
public class PlayerModel : IInitialize
{
    private PlayerContext viewModel;
    private readonly IProfileManager profileManager;
    /// <summary>
    /// Filled by property injection after construction, so the constructor cannot use it; only
    /// ChangeName reads it.
    /// </summary>
    [Inject] public IGameManager GameManager { private get; set; }

    private string _defaultUserName = "OrbixUser";

    /// <summary>
    /// Types are appended by AddResource in the order they are added. AddResourceGroup merges this
    /// list into its input and then rebuilds it, which drops Gold because Gold is skipped there.
    /// </summary>
    public List<ResourceType> unlockedResources = new List<ResourceType>();
    
    private Stack<ResourceContext> foodResources = new Stack<ResourceContext>(); 
    private Stack<ResourceContext> materialResources= new Stack<ResourceContext>();

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    public PlayerModel(PlayerContext context, IProfileManager profileManager)
    {
        this.profileManager = profileManager;
        viewModel = context;
        // Only a UserProfileManager seeds the name; with any other profile manager viewModel.Name
        // is left as it was.
        if (this.profileManager is UserProfileManager)
        {
            string displayName = this.profileManager.GetDisplayName();

            // Name exist? no, then set default name to the profile manager
            if (String.IsNullOrEmpty(displayName))
            {
                // The view model and the profile both end up with the default, so later profile
                // reads agree with what is shown.
                displayName = _defaultUserName;
                this.profileManager.SetDisplayName(_defaultUserName);
            }
            
            viewModel.Name = displayName;
        }


    }

    public void ClearResource()
    {
        unlockedResources.Clear();
        viewModel.ResourcesWithoutGold.Clear();
        viewModel.ResourcesWithoutGoldSecondRow.Clear();
        viewModel.Resources.Clear();
        viewModel.FoodResources.Clear();
        viewModel.MaterialResources.Clear();
    }

    public void AddResourceGroup(List<ResourceType> unlocked)
    {
        // Each existing context's Clear is called before the collections drop it, for Resources
        // and for ResourcesWithoutGold.
        for (int i = 0; i < viewModel.Resources.Count; i++)
        {
            ((ResourceContext)viewModel.Resources.GetBaseItem(i)).Clear();
        }
        for (int i = 0; i < viewModel.ResourcesWithoutGold.Count; i++)
        {
            ((ResourceContext)viewModel.ResourcesWithoutGold.GetBaseItem(i)).Clear();
        }
        viewModel.ResourcesWithoutGold.Clear();
        viewModel.ResourcesWithoutGoldSecondRow.Clear();
        viewModel.Resources.Clear();

        // Merges the new types with those already unlocked; a type present in both lists appears
        // twice and is added twice below.
        List<ResourceType> resList = new List<ResourceType>(unlocked);
        resList.AddRange(unlockedResources);
        unlockedResources.Clear();
        // Sorts by numeric resource id in descending order, so ids 3, 1, 2 become 3, 2, 1;
        // Resources and ResourcesWithoutGold receive this order.
        resList.Sort(new Comparison<ResourceType>((x1, x2) => ((int) x2.resource).CompareTo((int) x1.resource)));
        foodResources.Clear();
        materialResources.Clear();
        viewModel.FoodResources.Clear();
        viewModel.MaterialResources.Clear();

        foreach (var res in resList)
        {
            // Gold is skipped, so a regroup neither re-adds Gold to unlockedResources nor sets
            // CurrentGoldResource.
            if(res != ResourceType.Gold)
            AddResource(res);    
        }

        // Popping reverses the push order, so FoodResources and MaterialResources end up
        // ascending: items pushed as 3, 2, 1 come out as 1, 2, 3.
        while (foodResources.Count != 0)
        {
            viewModel.FoodResources.Add(foodResources.Pop());
        }
        while (materialResources.Count != 0)
        {
            viewModel.MaterialResources.Add(materialResources.Pop());
        }
        
    }

    //добавление ресурса в список
    public void AddResource(ResourceType resource)
    {
        unlockedResources.Add(resource);

        ResourceContext res = viewModel.CreateResourceContext(resource, profileManager);
        res.ProductionPerHour = res.HomeProduction;

        res.IsLeft = resource == ResourceType.Fish;
        res.CurrentValueString = ResourceType.MakeShortValue(res.CurrentValue);

        viewModel.Resources.Add(res);

        // Every type lands in Resources, and IsLeft is true only for Fish. Food and construction
        // material also go into ResourcesWithoutGold and their staging stack, and Gold becomes
        // CurrentGoldResource. Any other category gets no sprite name and no extra list.
        switch (resource.Category)
        {
            case ResourceCategory.Food:
                foodResources.Push(res);
                viewModel.ResourcesWithoutGold.Add(res);
                res.ProgressBarSpriteName = "resbar_food";
                break;
            case ResourceCategory.ConstructionMaterial:
                materialResources.Push(res);
                viewModel.ResourcesWithoutGold.Add(res);
                res.ProgressBarSpriteName = "resbar_materials";
                break;
            case  ResourceCategory.Gold:
                viewModel.CurrentGoldResource = res;
                res.ProgressBarSpriteName = "resbar_gold";
                break;
        }
    }

    //изменение количества ресурсов определенного типа
    public void ChangeResourceValue(ResourceType resourceType, int newValue)
    {
        // Sets the value on every context whose ResourceType matches; when nothing matches,
        // nothing changes.
        foreach (ResourceContext res in viewModel.Resources.Items)
        {
            if (res.ResourceType == resourceType)
            {
                res.CurrentValue = newValue;
            }
        }
    }

    public void ChangeResourceMaxValue(ResourceType resourceType, int newValue)
    {
        foreach (ResourceContext res in viewModel.Resources.Items)
        {
            if (res.ResourceType == resourceType)
            {
                res.MaxValue = newValue;
            }
        }
    }

    //изменение имени игрока
    public void ChangeName(string name)
    {
        // The profile and the view model change only inside the callback, so if Rename never
        // invokes it, the old name stays in both.
        GameManager.Rename(name, () =>
        {
            profileManager.SetDisplayName(name);
            viewModel.Name = name;
        });
    }

    public void OnInject()
    {
    }
}
