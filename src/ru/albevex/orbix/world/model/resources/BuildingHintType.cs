namespace ru.albevex.orbix.world.model.resources
{
    // Indexes into the building hint prefabs handed to GamePrefabManager.InitBuildingHints, in the order HintsController loads them (0 is ActiveSectorObject's progress informer).
    public static class BuildingHintType
    {
        public const int ProgressInformer = 0;
        public const int ProgressInformerUnit = 1;
        public const int ProgressInformerCore = 2;
        public const int ProductionTooltip = 3;
        public const int UpgradeTooltip = 4;
        public const int ArmyCampTooltip = 5;
        public const int StorageTooltip = 6;
        public const int HPInformer = 7;
        public const int IslandHPInformer = 8;
        public const int BoostFriendArmy = 9;
        public const int BoostFriendBuildings = 10;
        public const int BoostFriendUndergroundSource = 11;
    }
}
