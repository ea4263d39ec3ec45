/*
 * Lets the player long-press the selected planet sector or island and drag it around the planet
 * centre. Each time the drag covers a whole sector angle, the piece swaps with the slot it
 * reaches, and when the drag ends the new order is sent to the server. Start subscribes to the
 * SwapAdapter, and OnSwipeBegin records where the touch began. A long click, or the first swipe,
 * calls DragStart, which enters BuildModeState.SectorDragging, lifts the sector and moves its
 * sprites to a foreground layer. Drag feeds each angle step to SwapSector or SwapIsland. DragEnd
 * settles the leftover angle, restores layers, lift and state, and sends MoveSectors. The drag
 * fields are shared across these calls and reset in DragStart and DragEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Extensions;
using generated.com.albevex.orbix.messages.client;
using IoC;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.network;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;
using Extensions = ru.albevex.orbix.unils.extensions.Extensions;

namespace ru.albevex.orbix.world.selection {
  public class PlanetSectorSwapper : MonoBehaviour {
    [Inject]
    public IInputManager InputManager { private get; set; }

    [Inject]
    public BuildModeStateManager StateManager { private get; set; }

    [Inject]
    public SectorUIManager SectorUIManager { private get; set; }

    [Inject]
    public IConnection MainConnection { protected get; set; }

    [Inject]
    public IGameManager GameManager { protected get; set; }

    private SwapAdapter adapter;
    private ZoomAdapter adapterZoom;
    private IUserPlanet planet;
    private PlanetSectorSelection planetSectorSelection;
    /// <summary>
    /// Sorting layer given to every sprite of the dragged sector while it is lifted, so it draws
    /// above the rest of the planet.
    /// </summary>
    private const string FOREGROUND_LAYER = "SectorDragging";

    /// <summary>
    /// Set in DragStart and cleared at the end of DragEnd; while it is null, Drag does nothing
    /// after its DragStart attempt.
    /// </summary>
    private IPlanetSector draggedSector;
    /// <summary>
    /// The neighbour currently overlapped by the drag. It is turned against the drag and flagged
    /// IsSwapping, and its angle is snapped back when another neighbour replaces it or the drag
    /// ends.
    /// </summary>
    private PlanetSector oldOverSector;
    /// <summary>
    /// Touch angle around the planet centre at the last processed swipe; each Drag measures its
    /// step from here and then replaces it.
    /// </summary>
    private float initialTouchAngel;
    /// <summary>
    /// Sign of the latest angle step. CheckUpDownSumm uses it to pick which sum grows, and
    /// CorrectDiff uses it to keep the sign of a clamped step.
    /// </summary>
    private float curDirection;

    /// <summary>
    /// Lift offsets in the sector's own space: up by the radial amount and back along forward by
    /// the Z amount, applied by LiftSector and undone by UnLiftSector.
    /// </summary>
    public float selectedElementRadialOffset = 50;
    public float selectedElementZOffset = 6f;

    private SpriteRenderer[] sprites;
    private int lastDirection = 1;
    /// <summary>
    /// Original sorting layer ID and order of each sprite, keyed by sprite name, so sprites sharing
    /// a name share one entry; ToForegroundLayer fills it and BackToMyLayer reads it.
    /// </summary>
    private Dictionary<string, SpriteRenderSorting> sortingLayer = new Dictionary<string, SpriteRenderSorting>();


    #region swipe params
    private Vector3 lastTouchPosError;
    private Vector3 currTouchPosError;
    private Vector2 firstTouch;
    #endregion

    /// <summary>
    /// Drag angle accumulated since the last swap. Once it reaches a sector angle the swap happens
    /// and whole sector angles are removed: with 30° sectors, 70 becomes 70 − 2·30 = 10.
    /// </summary>
    private float totalDiff;
    private static int countInstance = 0;
    /// <summary>
    /// Set from the static counter in Start, so each instance gets its 1-based start order.
    /// </summary>
    private int instanceId;

    /// <summary>
    /// Indices stored as bytes for the server check, so values above 255 wrap.
    /// </summary>
    private byte swapStartPosition;
    private byte swapFinalPosition;
    private byte swapLayerSector;
    /// <summary>
    /// Index distances travelled up and down during one drag, used to detect a drag that left and
    /// came back to its start slot.
    /// </summary>
    private float summSwapUp;
    private float summSwapDown;

    ~PlanetSectorSwapper() {
    }

    #region MonoBehavior methods
    void Start() {
      // Injection has to come first, because InputManager is an injected property used a few lines
      // below.
      MonoInjection.Inject(this);

      planetSectorSelection = GetComponent<PlanetSectorSelection>();
      // planet is the BasePlanet component on this same GameObject, used through its IUserPlanet
      // interface.
      planet = GetComponent<BasePlanet>();

      adapter = InputManager.GetAdapter<SwapAdapter>();

      adapter.OnSwipe += Drag;
      adapter.OnSwipeBegin += AdapterOnOnSwipeBegin;
      adapter.OnSwipeEnd += DragEnd;
      adapter.OnLongClick += AdapterOnOnLongClick;

      ++countInstance;
      instanceId = countInstance;
    }

    private void OnDestroy() {
      adapter.OnSwipe -= Drag;
      adapter.OnSwipeBegin -= AdapterOnOnSwipeBegin;
      adapter.OnSwipeEnd -= DragEnd;
      adapter.OnLongClick -= AdapterOnOnLongClick;
    }

    void AdapterOnOnSwipeBegin(Vector2 vector2) {
      // Kept so DragStart can check that the long press began on the currently selected sector.
      firstTouch = vector2;
    }

    void AdapterOnOnLongClick(Vector2 vector2) {
      DragStart(vector2);
    }
    #endregion

    #region drags
    /// <summary>
    /// Starts a drag only when the selected sector is draggable, has a planet sector, lies under
    /// the first touch, and the state manager allows SectorDragging. It then resets the per-drag
    /// fields and records the start index.
    /// </summary>
    private void DragStart(Vector2 vector2) {
      if (planet.SelectedSector != null && planet.SelectedSector.IsDragging()) {
        if (planet.SelectedSector.GetPlanetSector() != null) {
          if (planetSectorSelection.GetSectorByScreenPos(firstTouch) == planet.SelectedSector) {
            if (StateManager.CheckTransition(BuildModeState.SectorDragging)) {
              StateManager.SetState(BuildModeState.SectorDragging);

              oldOverSector = null;
              totalDiff = 0f;
              // Lifting only when not already lifted keeps the offset from being applied twice.
              if (!planet.SelectedSector.IsLifted) {
                LiftSector();
                ToForegroundLayer();
              }
              // GetTouchAngle treats its argument as a screen position; Drag passes its own
              // argument the same way.
              initialTouchAngel = GetTouchAngle(vector2);
              curDirection = 0;
              draggedSector = planet.SelectedSector.GetPlanetSector();
              if (draggedSector == null) {
                return;
              }
              SectorUIManager.OnSwapSectorStarted.TryCall(draggedSector);
              swapStartPosition = (byte)draggedSector.Index;

              summSwapUp = 0;
              summSwapDown = 0;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the step sign along the shorter way round the ring. With 12 sectors, going from 1 to
    /// 10 differs by 9 &gt; 6, so the result is −1, wrapping past 0. Going from 1 to 4 gives +1,
    /// and a difference of exactly 6 keeps the plain sign.
    /// </summary>
    private int GetDirectionMinStep(int indexFrom, int indexTo) {
      return Mathf.Abs(indexTo - indexFrom) > (int)(planet.GetSectorsCount() / 2f) ? -(int)Mathf.Sign(indexTo - indexFrom) : (int)Mathf.Sign(indexTo - indexFrom);
    }

    private void DragEnd() {
      if (StateManager.GetState() == BuildModeState.SectorDragging) {
        if (oldOverSector != null && oldOverSector != draggedSector) {
          // A leftover of at least half a sector angle rounds up to one more swap; anything
          // smaller is dropped and CorrectSectorAngle snaps the piece back.
          if (Mathf.Abs(totalDiff) >= planet.GetSectorCenterAngle() / 2f) {
            // Sectors swap along the shortest way, while islands use the drag direction. For an
            // island, the target is the slot under its current world position: it goes to the
            // overlapped neighbour if an island exists there, otherwise to the sector at that
            // slot.
            if (draggedSector.GetSectorLayerType() == SectorLayerType.Sector) {
              CheckUpDownSumm(draggedSector.Index, oldOverSector.Index);
              planet.SwapSectorsSequence(draggedSector, (PlanetSector)oldOverSector, GetDirectionMinStep(draggedSector.Index, oldOverSector.Index));
            } else {
              IPlanetSector sendSector = planet.GetSectorByWorldPosition(draggedSector.transform.position);
              IPlanetSector island = planet.GetIsland(sendSector.Index);
              if (island != null) {
                CheckUpDownSumm(draggedSector.Index, oldOverSector.Index);
                planet.SwapSectorsSequence(draggedSector, (PlanetSector)oldOverSector, totalDiff > 0 ? -1 : 1);
              } else {
                CheckUpDownSumm(draggedSector.Index, sendSector.Index);
                planet.SwapSectorsSequence(draggedSector, sendSector, totalDiff > 0 ? -1 : 1);
              }
            }
          }
          planet.CorrectSectorAngle((PlanetSector)oldOverSector, true);
          SectorUIManager.OnSwapOtherSectorEnd.TryCall((IPlanetSector)oldOverSector);
        } else if (oldOverSector == null && draggedSector.GetSectorLayerType() == SectorLayerType.Island) {
          if (Mathf.Abs(totalDiff) >= planet.GetSectorCenterAngle() / 2f) {
            IPlanetSector sendSector = planet.GetSectorByWorldPosition(draggedSector.transform.position);
            CheckUpDownSumm(draggedSector.Index, sendSector.Index);
            planet.SwapSectorsSequence(draggedSector, sendSector, totalDiff > 0 ? -1 : 1);
          }
        }
        planet.CorrectSectorAngle(draggedSector, true);
        SectorUIManager.OnSwapSectorEnded.TryCall(draggedSector);

        if (oldOverSector != null) {
          oldOverSector.IsSwapping = false;
        }
        oldOverSector = null;
        // The final index and layer are captured here, before state and lift are reset, for the
        // server message.
        swapFinalPosition = (byte)draggedSector.Index;
        swapLayerSector = (byte)draggedSector.GetSectorLayerType();
        StateManager.BackToDefault();
        if (planet.SelectedSector.IsLifted) {
          UnLiftSector();
          BackToMyLayer();
        }

        // Runs after UnLiftSector has started its coroutine; that coroutine has already captured
        // draggedSector, which is cleared below.
        SendToServerSwapSector();

        if (draggedSector.GetSectorLayerType() == SectorLayerType.Island) {
          planet.CheckViewIslands();
        }
        if (draggedSector.GetSectorLayerType() == SectorLayerType.Sector) {
          planet.CheckViewSectors();
        }
        draggedSector = null;
      }
    }

    private void SendToServerSwapSector() {
      // The message is sent when the index changed, or when it did not but both sums are positive
      // and unequal. Up 3 and down 1 at the same index sends; up 2 and down 2 does not. It carries
      // the full ID list of the layer.
      if (swapStartPosition != swapFinalPosition || (swapStartPosition == swapFinalPosition && summSwapUp > 0 && summSwapDown > 0 && Mathf.Abs(summSwapUp - summSwapDown) > 0)) {
        MoveSectors swapSectors = new MoveSectors {
          layer = swapLayerSector,
          sectorsIds = planet.GetSectorsIds(swapLayerSector)
        };

        MainConnection.SendMessage(swapSectors);
      }
    }

    private float GetTouchAngle(Vector2 touchPos) {
      return new Vector2(touchPos.x, touchPos.y).GetWorldAngle(planet.GetCenter());
    }

    /// <summary>
    /// The argument is used as a touch position, not a delta. A swipe without a prior long press
    /// can still start a drag through DragStart, under the same conditions.
    /// </summary>
    private void Drag(Vector2 delta) {
      if (StateManager.GetState() != BuildModeState.SectorDragging) {
        DragStart(delta);
      }
      if (draggedSector == null) {
        return;
      }
      if (StateManager.GetState() == BuildModeState.SectorDragging) {
        float currTouchAngle = GetTouchAngle(delta);
        // DeltaAngle(current, initial) gives initial − current wrapped to −180..180, so the sign
        // is the reverse of the touch angle's change.
        float diff = Mathf.DeltaAngle(currTouchAngle, initialTouchAngel);
        curDirection = Mathf.Sign(diff);
        if (Mathf.Abs(diff) > 0f) {
          // totalDiff gets the raw step; only sectors, not islands, have their visual step limited
          // by CorrectDiff.
          totalDiff += diff;
          if (draggedSector.GetSectorLayerType() == SectorLayerType.Sector) {
            diff = CorrectDiff(diff);
            SwapSector(diff);
          } else {
            SwapIsland(diff);
          }
          initialTouchAngel = currTouchAngle;
        }
      }
    }

    /// <summary>
    /// When not all sectors are available, limits a step so the sector stops just before the camp
    /// bounds: CampAngleR for negative steps and CampAngleL for positive ones. The margin is 1% of
    /// a sector angle. With 30° sectors, 5° left and a step of −8, the step becomes −(5 − 0.3) =
    /// −4.7.
    /// </summary>
    private float CorrectDiff(float diff) {
      if (Mathf.Abs(diff) > 0f && !planet.IsAllSectorsAvailable) {
        if (diff < 0f) {
          float camAngle = planet.GetTransformAngle(draggedSector.transform, 1);
          float campAngle = planet.CampAngleR;
          float campDiff = Extensions.NormalizeAngle(Mathf.DeltaAngle(camAngle, campAngle));
          if (Mathf.Abs(diff) >= campDiff) {
            diff = curDirection * (campDiff - planet.GetSectorCenterAngle() / 100);
          }
        }
        if (diff > 0f) {
          float camAngle = planet.GetTransformAngle(draggedSector.transform, -1);
          float campAngle = planet.CampAngleL;
          float campDiff = Extensions.NormalizeAngle(Mathf.DeltaAngle(campAngle, camAngle));
          if (Mathf.Abs(diff) >= campDiff) {
            diff = curDirection * (campDiff - planet.GetSectorCenterAngle() / 100);
          }
        }
      }
      return diff;
    }

    private void SwapSector(float diff) {
      if (Mathf.Abs(diff) <= 0) {
        return;
      }
      // Negative totalDiff looks at the next index and positive at the previous one;
      // NormalizeIndex wraps around the ring.
      PlanetSector overS = totalDiff < 0 ? planet.GetSector(planet.NormalizeIndex(draggedSector.Index + 1)) : planet.GetSector(planet.NormalizeIndex(draggedSector.Index - 1));
      // An unavailable neighbour blocks the drag: the accumulated angle is dropped and nothing
      // moves.
      if (!overS.GetAvailability()) {
        totalDiff = 0;
        return;
      }
      if (Mathf.Abs(totalDiff) >= planet.GetSectorCenterAngle()) {
        // The target lies as many whole sector angles away as totalDiff covers, so a fast swipe
        // can jump several slots in one call.
        PlanetSector endSector = FindEndSector(draggedSector.Index, totalDiff);
        if (!endSector.GetAvailability()) {
          totalDiff = 0;
          return;
        }

        CheckUpDownSumm(draggedSector.Index, endSector.Index);

        int oldIndex = endSector.Index;
        lastDirection = totalDiff > 0 ? -1 : 1;
        planet.SwapSectorsSequence(draggedSector, endSector, lastDirection, false);
        float r = ((int)Mathf.Sign(totalDiff)) * planet.GetSectorCenterAngle();
        float preTotal = totalDiff;
        // Keeps only the remainder after the swap, preserving its sign; see the worked example at
        // the field.
        totalDiff = totalDiff - r * Mathf.FloorToInt(Mathf.Abs(totalDiff) / planet.GetSectorCenterAngle());
        if (overS != oldOverSector && oldOverSector != null && overS != draggedSector) {
          planet.CorrectSectorAngle(oldOverSector, false);
        }
        if (oldOverSector != overS && oldOverSector != null) {
          oldOverSector.IsSwapping = false;
        }
        oldOverSector = overS;
        planet.CorrectSectorAngle(endSector, false);
        Move(draggedSector, diff);
      } else {
        if (overS != oldOverSector && oldOverSector != null && overS != draggedSector) {
          planet.CorrectSectorAngle(oldOverSector, false);
        }
        // Below a full sector angle, the dragged sector and its neighbour turn by equal and
        // opposite amounts, so they look like they are trading places.
        Move(draggedSector, diff);
        if (overS != null) {
          if (overS != draggedSector) {
            Move(overS, -diff);
            overS.IsSwapping = true;
          }
          if (oldOverSector != overS && oldOverSector != null) {
            oldOverSector.IsSwapping = false;
            SectorUIManager.OnSwapOtherSectorEnd.TryCall((IPlanetSector)oldOverSector);
          }
          oldOverSector = overS;
        }
      }
    }

    /// <summary>
    /// A positive angle moves toward lower indices. From index 5, an angle of 65 and 30° sectors
    /// give −1 · floor(65/30) = −2, so slot 3 after wrapping.
    /// </summary>
    private PlanetSector FindEndSector(int startSectorIndex, float angle) {
      int delta = -(int)Mathf.Sign(angle);
      return planet.GetSector(planet.NormalizeIndex(startSectorIndex + delta * Mathf.FloorToInt(Mathf.Abs(angle) / planet.GetSectorCenterAngle())));
    }

    /// <summary>
    /// Same stepping on the island layer; the result can be null when that slot has no island.
    /// </summary>
    private PlanetSector FindEndIsland(int startSectorIndex, float angle) {
      int delta = -(int)Mathf.Sign(angle);
      return planet.GetIsland(planet.NormalizeIndex(startSectorIndex + delta * Mathf.FloorToInt(Mathf.Abs(angle) / planet.GetSectorCenterAngle())));
    }

    /// <summary>
    /// Unlike SwapSector, this turns the island before any check, has no availability test and no
    /// CorrectDiff. When no island sits at the target slot, it swaps with the sector-layer piece
    /// there instead.
    /// </summary>
    private void SwapIsland(float diff) {
      if (Mathf.Abs(diff) <= 0) {
        return;
      }
      Move(draggedSector, diff);
      PlanetSector otherSector = totalDiff < 0 ? planet.GetIsland(planet.NormalizeIndex(draggedSector.Index + 1)) : planet.GetIsland(planet.NormalizeIndex(draggedSector.Index - 1));

      if (Mathf.Abs(totalDiff) >= planet.GetSectorCenterAngle()) {
        PlanetSector endSector = FindEndIsland(draggedSector.Index, totalDiff);

        if (endSector != null) {
          CheckUpDownSumm(draggedSector.Index, endSector.Index);
          planet.SwapSectorsSequence(draggedSector, endSector, totalDiff > 0 ? -1 : 1, false);
        } else {
          PlanetSector sector = FindEndSector(draggedSector.Index, totalDiff);

          CheckUpDownSumm(draggedSector.Index, sector.Index);

          planet.SwapSectorsSequence(draggedSector, sector, totalDiff > 0 ? -1 : 1, false);
        }

        float r = ((int)Mathf.Sign(totalDiff)) * planet.GetSectorCenterAngle();
        totalDiff = totalDiff - r * Mathf.FloorToInt(Mathf.Abs(totalDiff) / planet.GetSectorCenterAngle());
        if (otherSector != oldOverSector && oldOverSector != null && otherSector != draggedSector) {
          planet.CorrectSectorAngle(oldOverSector, false);
        }
        if (oldOverSector != otherSector && oldOverSector != null) {
          oldOverSector.IsSwapping = false;
        }
        oldOverSector = otherSector;

        if (endSector != null) {
          planet.CorrectSectorAngle(endSector, false);
        }
      } else {
        if (otherSector != oldOverSector && oldOverSector != null && otherSector != draggedSector) {
          planet.CorrectSectorAngle(oldOverSector, false);
        }

        if (otherSector != null) {
          if (otherSector != draggedSector) {
            Move(otherSector, -diff);
            otherSector.IsSwapping = true;
          }
          if (oldOverSector != otherSector && oldOverSector != null) {
            oldOverSector.IsSwapping = false;
          }
          oldOverSector = otherSector;
        }
      }
    }

    /// <summary>
    /// Сумматор для определения попадания сектора в исходную позицию, пуск только если 0 на верх 0 в низ
    /// </summary>
    /// <param name="fromIndex">индекс сектора для перемещению</param>
    /// <param name="toIndex">индекс сектора в который происходит замена</param>
    private void CheckUpDownSumm(int fromIndex, int toIndex) {
      // A zero curDirection, as left by DragStart before any step, counts as downward.
      if (curDirection > 0) {
        summSwapUp += Mathf.Abs(fromIndex - toIndex);
      } else {
        summSwapDown += Mathf.Abs(fromIndex - toIndex);
      }
    }

    /// <summary>
    /// Turns the object about the planet centre around the Z axis by delta degrees, keeping its
    /// distance from the centre.
    /// </summary>
    private void Move(ISelectedObj sector, float delta) {
      sector.transform.RotateAround(planet.GetCenter(), Vector3.back, delta);
    }
    #endregion

    /// <summary>
    /// Saves each sprite's layer and order, then moves all of them to the single foreground layer.
    /// Each order is raised by 100 times the SortingLayers enum value named like its old layer, so
    /// the old layer stacking survives inside one layer.
    /// </summary>
    private void ToForegroundLayer() {
      sortingLayer = new Dictionary<string, SpriteRenderSorting>();
      sprites = planet.SelectedSector.transform.GetComponentsInChildren<SpriteRenderer>(true);
      foreach (SpriteRenderer sprite in sprites) {
        if (
          object.Equals(sprite, null)
          || object.Equals(sprite.gameObject, null)
        ) {
          continue;
        }
        sortingLayer[sprite.name] = new SpriteRenderSorting { sortingLayerID = sprite.sortingLayerID, sortingOrder = sprite.sortingOrder };
        try {
          // Enum.Parse throws ArgumentException for layer names missing from SortingLayers; such
          // sprites keep their order unchanged.
          int num = (int)(System.Enum.Parse(typeof(SortingLayers), sprite.sortingLayerName));
          sprite.sortingOrder += (num * 100);
        } catch (ArgumentException) {
          //Ignore
        }
        sprite.sortingLayerName = FOREGROUND_LAYER;
      }
    }

    /// <summary>
    /// Restores saved layer ID and order by sprite name; a sprite with no saved entry stays on the
    /// foreground layer.
    /// </summary>
    private void BackToMyLayer() {
      sprites = planet.SelectedSector.transform.GetComponentsInChildren<SpriteRenderer>(true);
      foreach (SpriteRenderer sprite in sprites) {
        if (
          object.Equals(sprite, null)
          || object.Equals(sprite.gameObject, null)
        ) {
          continue;
        }

        SpriteRenderSorting sSort = null;

        if (sortingLayer.ContainsKey(sprite.name)) {
          sSort = sortingLayer[sprite.name];
        }
       
        if(sSort != null) {
          sprite.sortingLayerID = sSort.sortingLayerID;
        }

        try {
          if(sSort != null) {
            sprite.sortingOrder = sSort.sortingOrder;
          }
        } catch (ArgumentException) {
          Debug.LogWarning("SortingLayers Enum has no value with name >> " + sprite.sortingLayerName);
        }
      }
    }

    #region Lift sector
    private void LiftSector() {
      planet.SelectedSector.IsLifted = true;
      // Runs over 0.08 s through TweenPosition; UnLiftSector applies the exact negated vector, so
      // a lift and unlift pair returns to the start.
      StartCoroutine(TweenPosition(planet.SelectedSector, planet.SelectedSector.GetTransform(), Vector3.up * selectedElementRadialOffset - selectedElementZOffset * Vector3.forward,
        0.08f, true));
    }
    private void UnLiftSector() {
      planet.SelectedSector.IsLifted = false;
      StartCoroutine(TweenPosition(planet.SelectedSector, planet.SelectedSector.GetTransform(), -Vector3.up * selectedElementRadialOffset + selectedElementZOffset * Vector3.forward,
        0.08f, false));
    }

    /// <summary>
    /// Each frame moves by the fraction deltaTime/duration of deltaPos, clipping the last step so
    /// the fractions add to exactly 1. With 0.08 s and 0.03 s frames, the steps are 0.03, 0.03 and
    /// 0.02. draggedSector is captured before the first yield because DragEnd clears it right after
    /// starting the unlift.
    /// </summary>
    private IEnumerator TweenPosition(ISelectedObj sector, Transform t, Vector3 deltaPos, float duration, bool isLift) {
      float time = 0.0f;
      IPlanetSector endedSector = draggedSector;
      while (time < duration) {
        yield return new WaitForEndOfFrame();
        float deltaTime = Time.deltaTime;
        if ((time + deltaTime) > duration) {
          deltaTime = duration - time;
          time = duration;
        } else {
          time += deltaTime;
        }
        t.Translate(deltaPos * (deltaTime / duration));
      }
      yield return new WaitForEndOfFrame();
      if (!isLift) {
        SectorUIManager.OnSwapSectorEndedAfter.TryCall(endedSector);
      }
    }
    #endregion

    /// <summary>
    /// A class rather than a struct, so BackToMyLayer can use null for "no saved entry".
    /// </summary>
    class SpriteRenderSorting {
      public int sortingLayerID;
      public int sortingOrder;
    }
  }
}
