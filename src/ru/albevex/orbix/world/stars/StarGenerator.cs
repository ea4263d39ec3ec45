/*
 * Draws the background star field as one dynamic mesh with one quad per star, and slides each star
 * between a zoomed-out and a zoomed-in position as the planet zoom changes. Start injects,
 * subscribes to the ZoomAdapter and calls Initialize, which generates curve-weighted random stars
 * and builds the mesh. OnZoomUpdate rebuilds vertex positions only when the zoom value changed,
 * and Dispose unsubscribes and frees the adapter. A separate _star object drifts across the view
 * and is respawned on a random timer.
 */
using UnityEngine;
using System.Collections.Generic;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using IoC;

namespace ru.albevex.orbix.world.stars
{
  public class StarGenerator : MonoBehaviour
  {
    protected ZoomAdapter adapter;

    /// <summary>
    /// Bigger stars get a longer path between their two positions, so they shift more when zooming.
    /// </summary>
    private struct Star
    {
      public float Size;
      public Vector3 ZoomedOutPosition;
      public Vector3 ZoomedInPosition;

      // The star's quad corners at a zoom level (0 = zoomed out, 1 = zoomed in).
      public void VerticesAtZoomLevel(float zoomLevel, out Vector3 bl, out Vector3 tl, out Vector3 tr, out Vector3 br)
      {
        Vector3 center = Vector3.Lerp(ZoomedOutPosition, ZoomedInPosition, zoomLevel);
        float half = Size / 2;
        bl = center + new Vector3(-half, -half);
        tl = center + new Vector3(-half, half);
        tr = center + new Vector3(half, half);
        br = center + new Vector3(half, -half);
      }
    }

    /// <summary>
    /// Samples per curve in WeightedLerp, giving a step of 0.01.
    /// </summary>
    private const float IntegrationSegments = 100.0f;

    /// <summary>
    /// Used by both GenerateStars and the index loop in Initialize, so the mesh has exactly four
    /// vertices per star.
    /// </summary>
    public int _numStars = 1000;
    public float _starMinSize = 0.01f;
    public float _starMaxSize = 0.1f;
    /// <summary>
    /// Overwritten in GenerateStars with half the screen diagonal.
    /// </summary>
    public float _fieldRadius = 512.0f;
    public float _maxMoveAmount = 50;
    public float _minMoveAmount = 0;
    public AnimationCurve _sizeCurve = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 0.0f));
    public AnimationCurve _speedCurve = new AnimationCurve(new Keyframe(0.0f, 0.5f), new Keyframe(1.0f, 1.0f));
    public AnimationCurve _distributionCurve = new AnimationCurve(new Keyframe(0.0f, 1.0f), new Keyframe(1.0f, 0.0f));

    public float _starSpawnTimeMin = 4.0f;
    public float _starSpawnTimeMax = 6.0f;
    public float _starSpeed = 10.0f;

    public GameObject _star;

    [Inject]
    public IPlatformDependent platformDependent { private get; set; }

    [Inject]
    public IInputManager inputManager { private get; set; }

    private Mesh _mesh;
    private readonly BetterList<Vector3> _vertices = new BetterList<Vector3>();
    private MeshFilter _meshFilter;
    private List<Star> _stars;
    private float _lastZoomLevel;

    private void GenerateStars()
    {
      _stars = new List<Star>();

      // Example: 1280×720 gives a diagonal of about 1468.6, a radius of about 734.3 and a scale
      // factor of about 1.147, so star sizes grow on larger screens.
      _fieldRadius = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / 2;
      float magicSize = Mathf.Max(_fieldRadius / 640.0f, 1.0f);
      // Scales the public fields in place, so each call to GenerateStars compounds the scaling.
      _starMinSize *= magicSize;
      _starMaxSize *= magicSize;

      for(int i = 0; i < _numStars; i++)
      {
        Star star = new Star();
        star.Size = WeightedRandom(_sizeCurve, _starMinSize, _starMaxSize);

        float distance = WeightedRandom(_distributionCurve, 0, _fieldRadius);
        float angle = Random.Range(0.0f, Mathf.PI * 2.0f);
        Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
        star.ZoomedOutPosition = direction * distance;
        star.ZoomedInPosition = direction * (distance + Mathf.Lerp(_minMoveAmount, _maxMoveAmount, (star.Size - _starMinSize) / (_starMaxSize - _starMinSize)));

        _stars.Add(star);
      }
    }

    private float lastZoomLevel = 0;
    private Vector3 _starVelocity;

    /// <summary>
    /// Writes corners in bl, tl, tr, br order, matching the triangle indices built in Initialize,
    /// and reuses one list to avoid reallocating it.
    /// </summary>
    private Vector3[] GetMeshVertices(float zoomLevel)
    {
      _vertices.Clear();

      foreach(Star star in _stars)
      {
        Vector3 bl;
        Vector3 tl;
        Vector3 tr;
        Vector3 br;
 
        star.VerticesAtZoomLevel(zoomLevel, out bl, out tl, out tr, out br);

        _vertices.Add(bl);
        _vertices.Add(tl);
        _vertices.Add(tr);
        _vertices.Add(br);
      }

      return _vertices.ToArray();
    }

    private float WeightedRandom(AnimationCurve curve, float min, float max)
    {
      return WeightedLerp(curve, min, max, Random.Range(0.0f, 1.0f));
    }

    /// <summary>
    /// Samples a value whose likelihood follows the curve's shape, by inverse-CDF over a Riemann
    /// sum. The summed samples act as total weight; t picks a share of it, and samples are
    /// subtracted until that share is used up. With a constant curve, the result is close to a
    /// plain lerp by t.
    /// </summary>
    private float WeightedLerp(AnimationCurve curve, float from, float to, float t)
    {
      float integral = 0;

      // integrate the curvea
      for(float i = 0; i <= 1.0f; i += 1 / IntegrationSegments)
      {
        float y = curve.Evaluate(i);
        integral += y;
      }

      // we use this modified t value to find the weighted value
      float weightedT = t * integral;
      for(float i = 0; i <= 1.0f; i += 1 / IntegrationSegments)
      {
        float previousWeightedT = weightedT;
        weightedT -= curve.Evaluate(i);
        if(weightedT <= 0)
        {
          float segmentAmount = Mathf.Abs(weightedT - previousWeightedT);
          // Interpolates within the last step by the fraction of that sample's weight still
          // needed, scaled to one step.
          float weightedI = segmentAmount > 0 ? i + previousWeightedT / segmentAmount / IntegrationSegments : i;
          return Mathf.Lerp(from, to, weightedI);
        }
      }

      // Reached only when rounding leaves weight after the last sample.
      return to;
    }

    public void Initialize()
    {
      GenerateStars();

      _mesh = new Mesh();
      _mesh.MarkDynamic();

      List<int> indices = new List<int>();
      List<Vector2> uvs = new List<Vector2>();
      Vector2[] starUVs = { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) };

      for(int i = 0; i < _numStars; i++)
      {
        int idx0 = i * 4 + 0;
        int idx1 = i * 4 + 1;
        int idx2 = i * 4 + 2;
        int idx3 = i * 4 + 3;

        // Two triangles per quad: (0,1,2) and (2,3,0).
        indices.AddRange(new int[] { idx0, idx1, idx2, idx2, idx3, idx0 });
        uvs.AddRange(starUVs);
      }

      // The initial layout uses the speed curve at 0.5, not the current zoom.
      _mesh.vertices = GetMeshVertices(Mathf.Clamp01(_speedCurve.Evaluate(0.5f)));
      _mesh.triangles = indices.ToArray();
      _mesh.uv = uvs.ToArray();

      _meshFilter = GetComponent<MeshFilter>();
      _meshFilter.sharedMesh = _mesh;
    }

    /// <summary>
    /// The zoomDistance argument is ignored; the level comes from the planet zoomer, and
    /// lastZoomLevel starts at 0.
    /// </summary>
    public void OnZoomUpdate(Vector2 zoomDistance)
    {
      float zoomLevel = platformDependent.GetPlanetZoomer().GetCurrentZoom();

      if(lastZoomLevel != zoomLevel)
      {
        lastZoomLevel = zoomLevel;
        _mesh.vertices = GetMeshVertices(Mathf.Clamp01(_speedCurve.Evaluate(zoomLevel)));
      }
    }

    public void Dispose()
    {
      adapter.OnZoom -= OnZoomUpdate;

      inputManager.FreeAdapter(adapter);
      adapter = null;
    }

    private void Start()
    {
      MonoInjection.Inject(this);

      adapter = inputManager.GetAdapter<ZoomAdapter>();
      adapter.OnZoom += OnZoomUpdate;

      Initialize();
      SpawnStar();
    }

    /// <summary>
    /// Places _star on the circle inscribed in the parent camera's viewport. Turning the angle by
    /// 90° to 270° makes the velocity point into the view. The method then re-schedules itself.
    /// </summary>
    private void SpawnStar()
    {
      float angle = Random.Range(0.0f, Mathf.PI * 2);
      _star.transform.position = transform.parent.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f * Mathf.Cos(angle) + 0.5f, 0.5f * Mathf.Sin(angle) + 0.5f));

      // Make sure the star is coming inwards
      angle += Random.Range(Mathf.PI / 2, 3 * Mathf.PI / 2);
      
      _starVelocity = _starSpeed * new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
      
      Invoke("SpawnStar", Random.Range(_starSpawnTimeMin, _starSpawnTimeMax));
    }
    
    private void Update()
    {
      _star.transform.position += _starVelocity * Time.deltaTime;
      // Turns this object around Z at GlowRotateSpeed degrees per second.
      transform.Rotate(0, 0, GlowRotateSpeed * Time.deltaTime);
    }
    public float GlowRotateSpeed = 0.6f;
  }
}
