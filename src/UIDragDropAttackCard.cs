/*
 * Lets an attack card be dragged from the UI onto the planet. On drag start it caches the panel,
 * collider, UI camera and card context. It also selects the card in the matching available
 * collection and takes a spawn-point marker from the pool. After the touch has moved more than 100
 * pixels, the card shrinks and follows the pointer. The marker then snaps to the sector or island
 * under the pointer, and its state shows whether placing there is allowed. On release past that
 * distance, the touch position goes to the attack adapter. The marker goes back to the pool, and
 * the collider comes back a few frames later.
 */
using Assets.Scripts.Utils;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using System.Collections;
using UnityEngine;

public class UIDragDropAttackCard : UIDragDropItem
{
    [IoC.Inject]
    public IGameObjectPoolManager GameObjectPoolManager { protected get; set; }
    [IoC.Inject]
    public IGamePrefabManager GamePrefabManager { protected get; set; }
    [IoC.Inject]
    public IAttackTerrainManager AttackTerrainManager { protected get; set; }
    [IoC.Inject]
    public IPlatformDependent PlatformDependent { protected get; set; }
    [IoC.Inject]
    public IProfiles Profiles { protected get; set; }


    private Camera uiCamera;
    private UIPanel panel;
    private BoxCollider collider;

    private GameObject effect;
    private SpawnPointEffect effectComponent;

    private readonly Vector3 sectorPosChildEffect = new Vector3(0f, 0f, -100f);
    private readonly Vector3 islandPosChildEffect = new Vector3(0f, 0f, -40f);

    private AttackCardItemContext itemContext;
    private int oldIndexSectorRotatePlanet;

    protected override void Start()
    {
        base.Start();
        // Injection follows base setup, so the managers are set before any drag uses them.
        MonoInjection.Inject(this);
    }


    protected override void OnDragDropStart()
    {
        if (panel == null)
            panel = GetComponentInParent<UIPanel>();


        if (collider == null)
            collider = GetComponent<BoxCollider>();


        uiCamera = GetComponentInParent<UICamera>().GetComponent<Camera>();

        base.OnDragDropStart();
        BufferNguiItemDataContext itemdata = gameObject.GetComponent<BufferNguiItemDataContext>();
        // The cast throws if the card's context is not an AttackCardItemContext.
        itemContext = (AttackCardItemContext)itemdata.PublicContext;
        // Building cards are looked up among available defences, all others among available cards.
        var collection = itemContext.isBuilding ? RootModel.instance.rootContext.AttackPVP.AvailableDefence : RootModel.instance.rootContext.AttackPVP.AvailableCard;

        for (int i = 0; i < collection.Count; i++)
        {
            // Items are matched by reference and the first match is selected; with no match,
            // selection is left as it was.
            if (collection.GetItem(i) == itemContext)
            {
                collection.SelectItem(i);
                break;
            }
        }

        effect = this.GameObjectPoolManager.Spawn(GamePrefabManager.GetEffect<SpawnPointEffect>());
        effectComponent = effect.GetComponent<SpawnPointEffect>();
        // The marker starts in its true state; the first move then sets its visibility and
        // position.
        effectComponent.SetState(true);
    }

    protected override void OnDragDropMove(Vector2 delta)
    {


        // Total movement since the press, as a length; a total of (60, 80) gives exactly 100,
        // which still counts as a short move.
        float totalDelta = Vector2.Distance(UICamera.currentTouch.totalDelta, Vector2.zero);
        

        if (totalDelta > 100)
        {
            // Converting Vector2 to Vector3 sets the z scale to 0 here and below.
            mTrans.localScale = ((Vector2.one / 1.5f));
            Vector3 wpos = uiCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
            mTrans.position = new Vector3(wpos.x,wpos.y, mTrans.position.z);

            // The marker is placed with the main scene camera, while the card itself uses the UI
            // camera.
            Vector3 world = Camera.main.ScreenToWorldPoint(UICamera.currentTouch.pos);
            effect.transform.position = GetSpawnPointPosition(world);
            // Turns the marker to face the world origin.
            effect.transform.LookAt(Vector3.zero);

            effect.SetActive(true);

        }
        else
        {
            mTrans.localScale = (Vector2.one);
            // Below the threshold the card just moves by the frame's delta and the marker is
            // hidden.
            base.mTrans.localPosition = (Vector3)delta + base.mTrans.localPosition;

            effect.SetActive(false);
        }

    }

    private Vector3 GetSpawnPointPosition(Vector3 world)
    {
        // Returns where the marker goes and sets its state and child offset. It starts from the
        // sector under the pointer and checks whether that sector is player terrain.
        IPlanetSector playerSector = Profiles.CurrentPlanet.GetSectorByWorldPosition(world);

        bool playerSide = AttackTerrainManager.IsPlayerTerrain(playerSector.Index);
        effectComponent.SetState(playerSide);

        if (itemContext.isSpell)
        {
            // Spells are shown as valid anywhere, overriding the terrain check.
            effectComponent.SetState(true);
            
        }

        if (itemContext.isBuilding)
        {

             IPlanetSector noIslandSector = playerSector;
             IPlanetSector islandSector = null;

            islandSector = Profiles.CurrentPlanet.GetIslandByWorldPosition(world);
            effectComponent.SetState(playerSide);
            // The island is chosen only when it is strictly nearer in 2D than the sector, for
            // example 3 units against 5.
            if (islandSector != null &&
                Vector2.Distance(noIslandSector.transform.position, world) > Vector2.Distance((Vector2)islandSector.transform.position, world))
            {
                effectComponent.SetPos(islandPosChildEffect);
                noIslandSector = islandSector;
            }

            if (noIslandSector != islandSector)
            {
                effectComponent.SetPos(sectorPosChildEffect);
            }

            // A building cannot go on a construction yard, on an occupied or obstructed sector, or
            // where the sector reports no availability.
            bool SpawnBuilding = !(noIslandSector.IsConstructionYard || noIslandSector.GetBuilding() != null ||
                noIslandSector.GetObstacle() != null || noIslandSector.GetAvailability() == false);

            if (itemContext.isBuilding && SpawnBuilding==false)
            {
                effectComponent.SetState(false);
            }

            return noIslandSector.transform.position;
        }

        if (itemContext.isUnit)
        {
            // Units snap to any island found at the point, without comparing distances.
            IPlanetSector islandSector = Profiles.CurrentPlanet.GetIslandByWorldPosition(world);
            if (islandSector != null)
            {
                effectComponent.SetPos(islandPosChildEffect);
                return islandSector.transform.position;
            }
        }

        // Spells, units with no island nearby, and other cards land at the sector center with the
        // sector offset.
        effectComponent.SetPos(sectorPosChildEffect);
        return playerSector.transform.position;

    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);

        Vector2 touchPosition = UICamera.currentTouch.pos;

        float totalDelta = Vector2.Distance(UICamera.currentTouch.totalDelta, Vector2.zero);
        // Uses the same 100-pixel threshold as dragging, so a short tap never triggers placement.
        if (totalDelta > 100)
        {
            RootModel.instance.rootContext.AttackPVP.AdapterOnOnClick(touchPosition);
        }


        draggedItems.Remove(this);
        // The collider stays off until FixCollider turns it on again.
        collider.enabled = false;
     
        mTrans.localScale = (Vector2.one);

        StartCoroutine(FixCollider());

        // The marker is returned to the pool on every release, placed or not.
        this.GameObjectPoolManager.Unspawn(effect);

        panel.enabled = false;
        panel.enabled = true;
    }

    IEnumerator FixCollider()
    {
        // Waits three frame ends in total, cycling the panel twice before turning the collider
        // back on.
        yield return new WaitForEndOfFrame();
        panel.enabled = false;
        panel.enabled = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        panel.enabled = false;
        panel.enabled = true;
        collider.enabled=true; 
    }
}
