/*
 * Animates a sprite from the gap between the north and south contact plates. Each LateUpdate it
 * rounds both y positions to hundredths and takes their difference. It then maps the range from
 * startingDistance to fullOpenDistance onto the frame array, and shows frame 0 below the start.
 */
using UnityEngine;

public class Type8Hider : MonoBehaviour
{
    public Type8ContactPlate myNorthContact;
    public Type8ContactPlate mySouthContact;
    public Sprite[] animationFrames;

    private SpriteRenderer mySpriteRenderer;

    [SerializeField] private float currentDistance = 0f;

    [SerializeField] private int currentFrame = 0;

    public float startingDistance = 0.32f;
    public float fullOpenDistance = 0.45f;


    // Start is called before the first frame update
    void Start()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        ApplyFrame(currentFrame);
    }

    void LateUpdate()
    {
        float northY = Mathf.Round(myNorthContact.transform.localPosition.y * 100f) / 100f;
        float southY = Mathf.Round(mySouthContact.transform.localPosition.y * 100f) / 100f;
        currentDistance = northY - southY;
        if (currentDistance >= startingDistance){
            // Example with the defaults and 10 frames: a gap of 0.40 gives (0.40 − 0.32) / 0.13 ≈
            // 0.615, which rounds to 0.62 and gives frame 6; a gap of 0.45 gives 10, which is
            // clamped to frame 9.
            float distance = (currentDistance - startingDistance) / (fullOpenDistance - startingDistance);
            distance = Mathf.Round(distance * 100f) / 100f;
            currentFrame = Mathf.FloorToInt(distance * animationFrames.Length);
            if (currentFrame >= animationFrames.Length){
                currentFrame = animationFrames.Length - 1;
                }
            else if (currentFrame < 0){
                currentFrame = 0;
                }
            ApplyFrame(currentFrame);
        }
        else{
            currentFrame = 0;
            ApplyFrame(currentFrame);
        }
    }

    private void ApplyFrame(int frameIndex)
    {
        mySpriteRenderer.sprite = animationFrames[frameIndex];
    }
}
