/*
 * Places a missile on its path according to timeLeft, which this code never decreases. Start
 * copies timeLeft into duration, so timeLeft must be set before Start runs. Each frame the
 * position is at 'from' when timeLeft equals duration and at 'to' when timeLeft reaches zero. A
 * sideways bend from the curvy curve is added to it, randomly flipped and scaled by 0.8 to 1.2.
 * The material alpha blinks between 0 and 1 at fadeSpeed.
 */
using UnityEngine; using System.Collections; public class Missile:MonoBehaviour {
    public float fadeSpeed;
    float blinkingAlpha;
    bool blinkingFade;
    public float duration, timeLeft;
    public Vector3 from, to;
    public Player sender, receiver;
    float randomCurvy; public AnimationCurve curvy; float curvyHeight = 0.1f;
    void Start () {
        duration = timeLeft;
        randomCurvy = ((Random.Range(0,2)==0?-1:1)*Random.Range(0.8f,1.2f));
    }
    void Update () {
        transform.position = Vector3.Lerp(to, from, timeLeft/duration);
        transform.position += Vector3.Cross(from-to, Vector3.forward) * curvy.Evaluate(1-(timeLeft/duration)) * curvyHeight * randomCurvy;
        if(blinkingFade&&blinkingAlpha>0) blinkingAlpha -= fadeSpeed * Time.deltaTime;
        else if(!blinkingFade&&blinkingAlpha<1) blinkingAlpha += fadeSpeed * Time.deltaTime;
        else blinkingFade = !blinkingFade;
        var newColor = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, blinkingAlpha);
        renderer.material.color = newColor;
    }
}
