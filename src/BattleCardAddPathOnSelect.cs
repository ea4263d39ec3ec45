/*
 * Raises every UISprite and UILabel under this object by 20 depth while the component is enabled
 * and lowers them by 20 when it is disabled. An enable/disable pair therefore leaves depths
 * unchanged; a sprite at depth 5 shows at 25 while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleCardAddPathOnSelect : MonoBehaviour
{
    protected const int addDepth = 20;

    public List<GameObject> objects = new List<GameObject>();

    void Start()
    {
        if (objects.Count == 0)
        {
            AddObjects();
        }
    }

    void OnEnable()
    {
        AddPath(gameObject, addDepth);
    }

    void OnDisable()
    {
        AddPath(gameObject, -addDepth);
    }

    protected void AddObjects()
    {
        objects.Add(gameObject);
        // The loop bound is re-read on each pass while children are appended, so the list ends up
        // holding this object and all its descendants, level by level.
        for (int i = 0; i < objects.Count; i++)
        {
            for (int j = 0; j < objects[i].transform.childCount; j++)
            {
                objects.Add(objects[i].transform.GetChild(j).gameObject);
            }
        }
    }

    protected void AddPath(GameObject gObject, int depth)
    {
        if (objects.Count == 0)
        {
            AddObjects();
        }
        for (int i = 0; i < objects.Count; i++ )
        {
            UISprite sprite = objects[i].GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.depth += depth;
            }
            UILabel lable = objects[i].GetComponent<UILabel>();
            if (lable != null)
            {
                lable.depth += depth;
            }
        }
    }
}
