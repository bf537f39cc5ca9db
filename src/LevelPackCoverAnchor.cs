/*
 * Drags an anchor sideways along x while a level pack cover is held, and reports its position as a
 * fraction to the thumb object. Press records the starting pointer and anchor positions. Each hold
 * moves the anchor by how far the pointer has moved since the press.
 */
using UnityEngine;

public class LevelPackCoverAnchor : MonoBehaviour
{
    public float maxOffset;
    public GameObject myThumb;
    private Vector3 lpcInitialPosition;
    private Vector3 lpcInitialAnchorPos;

    void Start()
    {
    }

    void Update()
    {
    }

    Vector3 ConvertPixelCoordsToWorldCoords(Vector3 pixelPos)
    {
        // Moves the origin to the screen centre and scales by half the height, so y spans -1 to 1;
        // on 1024x768, pixel (1024, 384) becomes (1.33, 0).
        pixelPos.x -= Screen.width/2f;
        pixelPos.y -= Screen.height/2f;
        pixelPos.x /= (Screen.height/2f);
        pixelPos.y /= (Screen.height/2f);
        return pixelPos;
    }

    void SetSliderPosition(float position)
    {
        Vector3 temp = transform.position;
        temp.x = maxOffset * position;
        transform.position = temp;
    }

    void OnLevelPackCoverPress(Vector3 pixelPos)
    {
        lpcInitialPosition = ConvertPixelCoordsToWorldCoords(pixelPos);
        lpcInitialAnchorPos = transform.position;
    }

    void OnLevelPackCoverHold(Vector3 pixelPos)
    {
        Vector3 currentPos = ConvertPixelCoordsToWorldCoords(pixelPos);
        float dX = lpcInitialPosition.x - currentPos.x;
        float x = lpcInitialAnchorPos.x - dX;
        // Together these hold x between maxOffset and 0, which assumes maxOffset is at most 0.
        x = Mathf.Min(0, x);
        x = Mathf.Max(maxOffset, x);
        transform.position = new Vector3(x, lpcInitialAnchorPos.y, lpcInitialAnchorPos.z);
        // With maxOffset -2 and x -0.5, the thumb receives 0.25.
        float posPercent = (x) / (maxOffset);
        myThumb.SendMessage("SetThumbPositionByPercentage", posPercent);

    }

    void OnLevelPackCoverRelease(Vector3 pixelPos)
    {
    }
}
