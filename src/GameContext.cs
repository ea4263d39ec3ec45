/*
 * Copies the inspector EditMod flag into Settings.IS_EDIT_MODE before base Awake runs.
 */
using UnityEngine;
using ru.albevex.orbix.settings;

public class GameContext : UnityContext<Main>
{
    public bool EditMod;

    protected override void Awake()
    {
        Settings.IS_EDIT_MODE = EditMod;

        base.Awake();
    }
}
