using Assets.ClanWarMap;
using UnityEngine;

// The clan-war hex map: lays out rowCount x colCount hex cells of side unitLength (odd rows shifted by half a cell) for its zones.
public class ClanWarsMap : MonoBehaviour
{
    public static ClanWarsMap instance;

    public GameObject hexItemPrefab;
    public GameObject borderPrefab;
    public GameObject label;
    public bool IsCreateMesh;
    public int rowCount;
    public int colCount;
    public float unitLength;

    public HexItemModel[,] hexMap;

    void Awake()
    {
        instance = this;
        hexMap = new HexItemModel[rowCount, colCount];
        float width = Mathf.Sqrt(3f) * unitLength;
        for (int x = 0; x < rowCount; x++)
        {
            for (int y = 0; y < colCount; y++)
            {
                hexMap[x, y] = new HexItemModel
                {
                    index = new PairInt(x, y),
                    position = new Vector3(width * (y + 0.5f * (x & 1)), 1.5f * unitLength * x, 0f)
                };
            }
        }
    }

    public void ShowLabel()
    {
        if (label != null)
        {
            label.SetActive(true);
        }
    }
}
