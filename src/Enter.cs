/// <summary>
/// Checks an entered code and, on a match, advances to the next step. Press compares the text of
/// input with kod. When they are equal it swaps the screen material, starts PlayDialogueRoutine,
/// puts origMaterial back on Next, activates the next trigger and resets both texts.
/// PlayDialogueRoutine plays the voice clip and shows dialogueLine for dialogueDuration seconds
/// before clearing the subtitle.
/// </summary>
public class Enter : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField()]
    private TMPro.TextMeshPro input;
    [UnityEngine.SerializeField()]
    private TMPro.TextMeshPro kod;
    [UnityEngine.HeaderAttribute("Следующий триггер")]
    [UnityEngine.SerializeField()]
    private UnityEngine.GameObject nextTriggerObject;
    [UnityEngine.HeaderAttribute("UI и Звук")]
    [UnityEngine.SerializeField()]
    private TMPro.TextMeshProUGUI subtitleText;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioSource voiceAudioSource;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioClip voiceClip;
    [UnityEngine.HeaderAttribute("Смена материала на след объекте")]
    [UnityEngine.SerializeField()]
    private UnityEngine.MeshRenderer Next;
    [UnityEngine.SerializeField()]
    private UnityEngine.Material origMaterial;
    [UnityEngine.HeaderAttribute("экраны")]
    [UnityEngine.SerializeField()]
    private UnityEngine.Renderer targetRenderer;
    [UnityEngine.SerializeField()]
    private UnityEngine.Material newMaterial;
    /// <summary>
    /// Empty by default, so unless it is set in the Inspector the subtitle shows blank text for the
    /// whole dialogue duration.
    /// </summary>
    [UnityEngine.SerializeField()]
    private string dialogueLine = "";
    [UnityEngine.SerializeField()]
    private float dialogueDuration = 4.5f;
    public void Press() {
        // Plain string equality: case, spaces and length must all match exactly, so "12" and "12 "
        // differ.
        if ((this.input.text == this.kod.text)) {
            if (((this.targetRenderer != null) 
                        && (this.newMaterial != null))) {
                this.targetRenderer.material = this.newMaterial;
            }
            this.StartCoroutine(this.PlayDialogueRoutine());
            if (((this.Next != null) 
                        && (this.origMaterial != null))) {
                this.Next.material = this.origMaterial;
            }
            this.nextTriggerObject.SetActive(true);
            this.input.text = "";
            // After the reset, input is empty and kod is a single space, so pressing again right
            // away no longer matches.
            this.kod.text = " ";
        }
    }
    private System.Collections.IEnumerator PlayDialogueRoutine() {
        if (((this.voiceAudioSource != null) 
                    && (this.voiceClip != null))) {
            this.voiceAudioSource.clip = this.voiceClip;
            this.voiceAudioSource.Play();
        }
        if ((this.subtitleText != null)) {
            this.subtitleText.text = this.dialogueLine;
        }
        yield return new UnityEngine.WaitForSeconds(this.dialogueDuration);
        if ((this.subtitleText != null)) {
            this.subtitleText.text = "";
        }
    }
}
