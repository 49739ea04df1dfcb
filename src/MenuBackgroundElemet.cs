/*
 * Animates a menu background image with two endless coroutines started on Start. The fade loop
 * lowers alpha to minAlfa, waits a random interval, raises alpha to maxAlfa and waits again.
 * Unless the direction is none, the move loop eases the anchored position animationRange units
 * toward one compass direction and then back. Each loop first waits a random 0 to 10 seconds, so
 * separate elements start at different times. Both loops read the public settings every frame, so
 * inspector changes take effect while running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuBackgroundElemet : MonoBehaviour {

    [Header("Move Animation Atributes")]
    public AnimationDirection myDirection;
    private Image myImage;
    private RectTransform myRectTransform;
    private Vector2 originalPosition;
    private Vector2 targetPosition;
    /// <summary>
    /// This SmoothDamp velocity is shared by both legs of the move, so it carries over from the
    /// outward leg to the return.
    /// </summary>
    private Vector2 refVelocity;

    [Header("Fade Animation Atributes")]
    public float maxAlfa = 1.0f;
    public float minAlfa = 0.3f;
    public float fadingTime = 5.0f;
    public float minIntevalTime = 3.0f;
    public float maxIntervalTime = 8.0f;

    public float animationRange = 40.0f;
    public float animationTime = 4.0f;
    public float animationMinInterval = 5.0f;
    public float animationMaxInterval = 8.0f;

    void Start()
    {
        myImage = GetComponent<Image>();
        StartCoroutine(FadeInOutLoop());

        myRectTransform = GetComponent<RectTransform>();
        originalPosition = myRectTransform.anchoredPosition;
        if (myDirection != AnimationDirection.none)
        {
            StartCoroutine(MoveAnimation());
        }
    }

    IEnumerator FadeInOutLoop()
    {
        float initialWait = Random.Range(0, 10.0f);
        yield return new WaitForSeconds(initialWait);
        while (true)
        {
            while (myImage.color.a > minAlfa)
            {
                Color col = new Color(myImage.color.r, myImage.color.g, myImage.color.b, myImage.color.a);
                // Alpha changes by 1/fadingTime per second, so a full change from 0 to 1 takes
                // fadingTime seconds. With the defaults, going from 1 down to 0.3 takes 0.7 × 5 =
                // 3.5 seconds. The last frame can step slightly past minAlfa.
                col.a -= (1.0f / fadingTime) * Time.deltaTime ;
                myImage.color = col;
                yield return null;
            }
            float waitAtMinAlfa = Random.Range(minIntevalTime, maxIntervalTime);
            yield return new WaitForSeconds(waitAtMinAlfa);
            while (myImage.color.a < maxAlfa)
            {
                Color col = new Color(myImage.color.r, myImage.color.g, myImage.color.b, myImage.color.a);
                col.a += (1.0f / fadingTime) * Time.deltaTime;
                myImage.color = col;
                yield return null;
            }
            float waitAtMaxAlfa = Random.Range(minIntevalTime, maxIntervalTime);
            yield return new WaitForSeconds(waitAtMaxAlfa);
        }
    }

    IEnumerator MoveAnimation()
    {
        float initialWait = Random.Range(0, 10.0f);
        yield return new WaitForSeconds(initialWait);
        // Setting the direction to none stops the loop only after the current out-and-back cycle
        // finishes.
        while (myDirection != AnimationDirection.none)
        {
            DrawTargetPosition();

            // The loop stops within 1 unit of the target, since SmoothDamp only approaches it.
            // animationTime is the smooth time, and speed is capped at 100 units per second.
            while ((myRectTransform.anchoredPosition - targetPosition).magnitude > 1.0f)
            {
                myRectTransform.anchoredPosition = Vector2.SmoothDamp(myRectTransform.anchoredPosition, targetPosition, ref refVelocity, animationTime, 100.0f, Time.deltaTime);
                yield return null;
            }

            float waitAtTargetPos = Random.Range(animationMinInterval, animationMaxInterval);
            yield return new WaitForSeconds(waitAtTargetPos);

            while ((myRectTransform.anchoredPosition - originalPosition).magnitude > 1.0f)
            {
                myRectTransform.anchoredPosition = Vector2.SmoothDamp(myRectTransform.anchoredPosition, originalPosition, ref refVelocity, animationTime, 100.0f, Time.deltaTime);
                yield return null;
            }
            float waitAtOriginalPos = Random.Range(animationMinInterval, animationMaxInterval);
            yield return new WaitForSeconds(waitAtOriginalPos);
        }
    }

    /// <summary>
    /// The target is originalPosition offset by animationRange along the chosen axis; with the
    /// default 40, North from (0,0) gives (0,40). Any other direction leaves the target on the
    /// original position.
    /// </summary>
    void DrawTargetPosition()
    {
        float newX, newY;
        if (myDirection == AnimationDirection.North)
        {
            newX = originalPosition.x;
            newY = originalPosition.y + animationRange;
        }
        else if (myDirection == AnimationDirection.South)
        {
            newX = originalPosition.x;
            newY = originalPosition.y - animationRange;
        }
        else if (myDirection == AnimationDirection.East)
        {
            newX = originalPosition.x + animationRange;
            newY = originalPosition.y;
        }
        else if (myDirection == AnimationDirection.West)
        {
            newX = originalPosition.x - animationRange;
            newY = originalPosition.y;
        }
        else
        {
            newX = originalPosition.x;
            newY = originalPosition.y;
        }
        targetPosition = new Vector2(newX, newY);
    }
}
