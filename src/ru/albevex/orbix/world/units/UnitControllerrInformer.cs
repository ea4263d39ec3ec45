/*
 * Base view component for units: it holds the unit's nested transforms (body, height, base and aim
 * rotation) and applies the position, height and rotation changes that controllers request.
 * InitView either shows the defender banner or swaps every part sprite to its blue or red team
 * variant from the battle atlas. OnDestroy sets isDestroy, after which many setters and GetBasePos
 * return early rather than touch transforms. LookAtTarget turns rotationTransform toward a point,
 * and the direction-based TestTarget overload checks whether the current aim is within 30 degrees
 * of it.
 */
using System.Collections.Generic;
using Assets.Common.Extensions;
using UnityEngine;

namespace ru.albevex.orbix.world.units {
    public class UnitControllerrInformer : MonoBehaviour {
        public string info;
        public string currentState;
        public string callStackState;
        public int id;
        public GameObject parachute;
        public GameObject defenderBanner;

        public GameObject bulletOut;
        public GameObject effectParent;

        [Header("The first child of root object (rotation by z)")]
        public GameObject bodyGameObject;
        [Header("The second child of root object (height)")]
        public GameObject heightGameObject;

        [Header("The Third child of root object (rotation by y)")]
        public GameObject baseGameObject;

        [Header("transform which we rotate when aim")]
        public Transform rotationTransform;
        [Header("Objects we need to change z after rotation")]
        public Transform[] transformsForZInversion;

        public Transform center;
        public float electroEffectSize;

        /// <summary>
        /// Object name cached in Start and again in OnDestroy; SetBaseRotateY logs it when setting
        /// the rotation throws.
        /// </summary>
        string goname;

        /// <summary>
        /// Sprites that InitView recolours; an empty list is filled once from all child
        /// SpriteRenderers, inactive ones included, and reused afterwards.
        /// </summary>
        public List<SpriteRenderer> parts;

        public bool isDestroy;
        /// <summary>
        /// Last direction passed to LookAtTarget.
        /// </summary>
        int dir;

        public void Start()
        {
            goname = gameObject.name;

        }

        public void InitView(bool isEnemy, bool showBanner =  false)
        {
            // With the banner shown, sprites keep their current team colours.
            if (isEnemy && showBanner && defenderBanner != null)
            {
                defenderBanner.SetActive(true);
            }
            else
            { 

                if (parts.Count == 0)
                    parts.AddRange(GetComponentsInChildren<SpriteRenderer>(true));

                string enemy = !isEnemy ? "_blue" : "_red";

                foreach (var item in parts)
                {

                    if (item.sprite == null)
                        continue;

                    // Team suffixes are stripped and the wanted one appended; e.g. tower_red for a
                    // non-enemy becomes tower_blue. Replace removes the suffix text anywhere in
                    // the name, not just at the end.
                    var name = item.sprite.name.Replace("_blue", string.Empty).Replace("_red", string.Empty) + enemy;

                    // Without a matching atlas entry the sprite stays as it is.
                    if (SpriteCollection.BattleAtlas.InStock(name))
                        item.sprite = SpriteCollection.BattleAtlas.GetSprite(name);

                }
            }
        }

        void OnDestroy()
        {
            isDestroy = true;
            goname = gameObject.name;
        }

        public float GetHeight()
        {
            return heightGameObject.transform.localPosition.y;
        }

        public void SetHeight(float y)
        {
           this.heightGameObject.transform.SetPositionY(y);
        }


        public void AddHeight(float y)
        {
            // E.g. a local height of 5 and a y of 2 passes 7 to SetPositionY.
            this.heightGameObject.transform.SetPositionY(GetHeight() + y);
        }


        public void SetBaseRotateY(float yRotation)
        {
            if (isDestroy) return;
            // Any exception while setting the rotation is caught and only the cached name is
            // logged.
            try
            {
                baseGameObject.transform.localRotation = Quaternion.Euler(0, yRotation, 0);
            }
            catch
            {
                Debug.LogError(goname);
            }
        }
        public void SetBaseRotateZ(float angle)
        {
            if (isDestroy) return;
            // Keeps the current x and y Euler angles and replaces only z.
            baseGameObject.transform.localRotation = Quaternion.Euler(baseGameObject.transform.localEulerAngles.x, baseGameObject.transform.localEulerAngles.y, angle);
        }
        public void SetRotateZ(float angle)
        {
            if(isDestroy) return;
            if (rotationTransform != null)
            {
                float x = rotationTransform.localRotation.eulerAngles.x;
                float y = rotationTransform.localRotation.eulerAngles.y;
                rotationTransform.localRotation = Quaternion.Euler(x, y, angle);
            }
        }
    
        public void LookAtTarget(Vector2 targetPosition, int currentDirection)
        {
            if (isDestroy) return;
            if (rotationTransform != null)
            {
                dir = currentDirection;
                float x = rotationTransform.localRotation.eulerAngles.x;
                float y = rotationTransform.localRotation.eulerAngles.y;
                rotationTransform.LookAtTarget(targetPosition);
                // x and y are restored from before LookAtTarget and z is remapped by direction: a
                // look-at z of 30 becomes -150 for direction -1 and -30 otherwise.
                rotationTransform.localRotation = Quaternion.Euler(x, y, currentDirection == -1 ? -180 + rotationTransform.localRotation.eulerAngles.z : -rotationTransform.localRotation.eulerAngles.z);
            }
        }

        public bool TestTarget(Vector2 rosition, Vector2 targetPosition)
        {
            // Logs the distance through Debug.LogError on every call; positions within 30 units
            // count as on target.
            Debug.LogError(Vector2.Distance(rosition, targetPosition));
            return Vector2.Distance(rosition, targetPosition) <= 30;
        }

        public bool TestTarget(Vector2 targetPosition, int currentDirection)
        {
            if (rotationTransform != null)
            {
                float x = rotationTransform.localRotation.eulerAngles.x;
                float y = rotationTransform.localRotation.eulerAngles.y;

                float anglez = rotationTransform.GetLookAtTargetAngle(targetPosition);

                // Same z remapping as LookAtTarget, so the wanted rotation matches what
                // LookAtTarget would set.
                float myanglez = currentDirection == -1 ? -180 + anglez : -anglez;
                

                Quaternion rot = Quaternion.Euler(x, y, myanglez);

                // Compared against the local rotation; aim counts as on target within 30 degrees.
                float ang = Quaternion.Angle(rot, rotationTransform.localRotation);
                return ang <= 30;
            }
            // Without a rotationTransform the aim is never on target.
            return false;
        }

        /// <summary>
        /// Each wrapper picks one nested transform and forwards to TransformObj.
        /// </summary>
        public void TransformBase(Vector3? localPos, Quaternion? localRot = null)
        {
            TransformObj(localPos, localRot, baseGameObject.transform);
        }

        public void TransformBody(Vector3? localPos, Quaternion? localRot = null)
        {
            TransformObj(localPos, localRot, bodyGameObject.transform);
        }

        public void TransformHeight(Vector3? localPos, Quaternion? localRot = null)
        {
            TransformObj(localPos, localRot, heightGameObject.transform);
        }

        public void TransformRotation(Vector3? localPos, Quaternion? localRot = null)
        {
            TransformObj(localPos, localRot, rotationTransform);
        }

        public void TransformObj(Vector3? localPos, Quaternion? localRot, Transform obj)
        {
            // A null position or rotation leaves that part untouched; e.g. passing only a rotation
            // keeps the local position.
            if (localPos.HasValue)
                obj.transform.localPosition = localPos.Value;

            if (localRot.HasValue)
                obj.transform.localRotation = localRot.Value;

        }

        public Vector3 GetBasePos()
        {
            // After destruction returns Vector3.zero instead of reading the transform.
            if (isDestroy) return Vector3.zero;
            return baseGameObject.transform.position;
        }

        public void SetBasePos(Vector3 pos)
        {
            if (isDestroy) return;
            baseGameObject.transform.position = pos;
        }
        public void InversionZ()
        {
            if (isDestroy) return;
            for (int i = 0; i < transformsForZInversion.Length; i++)
            {
                // Each listed transform's local z is negated and passed to SetPositionZ, e.g. 0.5
                // becomes -0.5.
                transformsForZInversion[i].SetPositionZ(-transformsForZInversion[i].localPosition.z);
            }
        }

        public void ConfigurateElectroEffect(ParticleSystem particle)
        {
            if (isDestroy) return;
            // Without a center the particle keeps its position and size.
            if (center != null)
            {
                particle.transform.position = center.position;
                particle.startSize = electroEffectSize;
            }
        }


        public void ChackVievParachute(bool active)
        {
            if (isDestroy) return;
            // The parachute is optional; without it nothing changes.
            if (parachute != null)
                parachute.SetActive(active);
        }
    }
}
