/*
 * Spawns a row of background tiles and, while enabled, moves any tile that has gone far off screen
 * to the opposite end of the row, so a fixed set of copies covers an endless scroll.
 * RunBGScrolling sets the direction and enables Update; StopBGScrolling disables it.
 */
using GameSystem;
using UnityEngine;
using static UnityEngine.Object;

public class BGScroll : MonoBehaviour
{
    private const float INCREASEDISTANCE = 17.92f;

    public int count;
    public SystemInterface loader;

    private float? positionX;

    private Vector2 position;

    private bool direction;

    private float initX;
    private float initCount;

    GameObject[] objects;

    void Start()
    {
        InitializeVariable();
    }

    void Update()
    {
        foreach (GameObject t in objects)
        {
            // With direction false, a tile whose screen x reaches 2.5 screen widths goes to the
            // left end; with true, one at or below -1.5 widths goes to the right end.
            if (!direction && Camera.main.WorldToScreenPoint(t.transform.position).x >= Screen.width * 2 + Screen.width/2)
                t.transform.position = ResetPosition(t.transform);
            else if (direction && Camera.main.WorldToScreenPoint(t.transform.position).x <= -(Screen.width + Screen.width / 2))
                t.transform.position = ResetPosition(t.transform, direction);
        }
    }

    private void InitializeVariable()
    {
        objects = new GameObject[count];
        position = new Vector2();
        // Integer division: count 5 gives 2, so tiles start at 35.84, 17.92, 0, -17.92 and -35.84.
        initCount = (count - 1) / 2;
        initX = INCREASEDISTANCE * initCount;
        for (byte i = 0; i < count; i++)
        {
            objects[i] = Instantiate(loader.LoaderManager.BGSprite, transform);
            position.x = initX;
            objects[i].transform.position = position;
            initX -= INCREASEDISTANCE;
        }
        // Update stays off until RunBGScrolling is called.
        enabled = false;
    }

    public void RunBGScrolling(bool dir)
    {
        direction = dir;
        enabled = true;
    }

    public void StopBGScrolling()
    {
        enabled = false; 
    }

    private Vector2 ResetPosition(Transform transform, bool direction = false)
    {
        positionX = null;
        if (!direction)
        {
            foreach (GameObject t in objects)
            {
                // Comparisons with a null float? are false, so the null test seeds positionX with
                // the first tile; after that it keeps the smallest x.
                if (positionX > t.transform.position.x || positionX == null)
                    positionX = t.transform.position.x;
            }
            positionX -= INCREASEDISTANCE;
        }
        else
        {
            foreach (GameObject t in objects)
            {
                if (positionX < t.transform.position.x || positionX == null)
                    positionX = t.transform.position.x;
            }
            positionX += INCREASEDISTANCE;
        }
        position.x = (float)positionX;
        return position;
    }
}
