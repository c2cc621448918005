/// <summary>
/// Plays a closing sequence: fades a full-screen CanvasGroup to opaque, waits, fades in a text,
/// then frees the mouse cursor. Awake registers the first instance as the static Instance and
/// starts both UI elements invisible. TriggerEndGame starts EndGameRoutine, which runs these steps
/// in order over fadeDuration, textDelay and textFadeDuration seconds.
/// </summary>
public class EndGameCutscene : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("Настройки таймингов")]
    [UnityEngine.SerializeField()]
    private float fadeDuration = 2.5f;
    [UnityEngine.SerializeField()]
    private float textDelay = 1f;
    [UnityEngine.SerializeField()]
    private float textFadeDuration = 1.5f;
    [UnityEngine.HeaderAttribute("Элементы UI")]
    [UnityEngine.SerializeField()]
    private UnityEngine.CanvasGroup screenCanvasGroup;
    [UnityEngine.SerializeField()]
    private TMPro.TextMeshProUGUI tobeContinuedText;
    [UnityEngine.HeaderAttribute("Звук (опционально)")]
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioSource audioSource;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioClip dramaticHitClip;
    public static EndGameCutscene Instance { get; private set; }
    private void Awake() {
        if ((EndGameCutscene.Instance == null)) {
            EndGameCutscene.Instance = this;
        }
        else {
            // A later copy destroys its whole GameObject and returns, so it never resets the UI
            // that the kept Instance owns.
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }
        if ((this.screenCanvasGroup != null)) {
            this.screenCanvasGroup.alpha = 0f;
            this.screenCanvasGroup.blocksRaycasts = false;
        }
        if ((this.tobeContinuedText != null)) {
            UnityEngine.Color c = this.tobeContinuedText.color;
            c.a = 0f;
            this.tobeContinuedText.color = c;
        }
    }
    public void TriggerEndGame() {
        this.StartCoroutine(this.EndGameRoutine());
    }
    private System.Collections.IEnumerator EndGameRoutine() {
        if ((this.screenCanvasGroup != null)) {
            // Blocking raycasts from the first frame stops clicks from reaching UI behind the
            // fading screen.
            this.screenCanvasGroup.blocksRaycasts = true;
        }
        if (((this.audioSource != null) 
                    && (this.dramaticHitClip != null))) {
            this.audioSource.PlayOneShot(this.dramaticHitClip);
        }
        float elapsed = 0f;
        for (
        ; (elapsed < this.fadeDuration); 
        ) {
            elapsed = (elapsed + UnityEngine.Time.deltaTime);
            if ((this.screenCanvasGroup != null)) {
                // Alpha is the elapsed fraction of the fade, e.g. 1 second into the default 2.5
                // gives 0.4. A fadeDuration of zero skips the loop, and the line after it sets
                // full opacity directly.
                this.screenCanvasGroup.alpha = UnityEngine.Mathf.Clamp01((elapsed / this.fadeDuration));
            }
            yield return null;
        }
        if ((this.screenCanvasGroup != null)) {
            this.screenCanvasGroup.alpha = 1f;
        }
        yield return new UnityEngine.WaitForSeconds(this.textDelay);
        if ((this.tobeContinuedText != null)) {
            elapsed = 0f;
            // Reusing the text's current color keeps its RGB and only animates alpha from 0 to 1.
            UnityEngine.Color baseColor = this.tobeContinuedText.color;
            for (
            ; (elapsed < this.textFadeDuration); 
            ) {
                elapsed = (elapsed + UnityEngine.Time.deltaTime);
                baseColor.a = UnityEngine.Mathf.Clamp01((elapsed / this.textFadeDuration));
                this.tobeContinuedText.color = baseColor;
                yield return null;
            }
            baseColor.a = 1f;
            this.tobeContinuedText.color = baseColor;
        }
        // Runs only after both fades, so the cursor stays locked until the text is fully shown.
        UnityEngine.Cursor.lockState = UnityEngine.CursorLockMode.None;
        UnityEngine.Cursor.visible = true;
    }
}
