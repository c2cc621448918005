/// <summary>
/// Plays an intro: one voice clip alongside a timed sequence of subtitle lines, then activates the
/// next trigger and changes the terminal material. StartDialogue starts PlayIntroRoutine and then
/// begins the voice clip. PlayIntroRoutine shows each entry of lines for its duration, in list
/// order.
/// </summary>
public class IntroDialogueManager : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("UI и Звук")]
    [UnityEngine.SerializeField()]
    private TMPro.TextMeshProUGUI subtitleText;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioSource voiceAudioSource;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioClip introVoiceClip;
    [UnityEngine.SerializeField()]
    private KlickTokeycap qwe;
    [UnityEngine.HeaderAttribute("Список реплик")]
    [UnityEngine.SerializeField()]
    private System.Collections.Generic.List<SubtitleLine> lines = new System.Collections.Generic.List<SubtitleLine>() {
        new SubtitleLine() { text = "Внимание. Энергоснабжение блока обесточено, гермодверь заблокирована.", duration = 4.5f },
        new SubtitleLine() { text = "Найдите инструмент, вскройте защитный щиток и откалибруйте систему.", duration = 5f },
        new SubtitleLine() { text = "Любая ошибка или лишний шум привлекут внимание из темноты...", duration = 4f }
    };
    [UnityEngine.SerializeField()]
    private UnityEngine.MeshRenderer Terminal;
    [UnityEngine.SerializeField()]
    private UnityEngine.Material newTerminal;
    [UnityEngine.HeaderAttribute("Следующий триггер")]
    [UnityEngine.SerializeField()]
    private UnityEngine.GameObject nextTriggerObject;
    [System.Serializable()]
    public struct SubtitleLine {
        [UnityEngine.TextAreaAttribute(2, 4)]
        public string text;
        public float duration;
    }
    private void Awake() {
        if ((this.subtitleText != null)) {
            this.subtitleText.text = "";
        }
    }
    public void StartDialogue() {
        // StartCoroutine runs the routine up to its first wait at once, so the first line appears
        // in the same frame the voice starts.
        this.StartCoroutine(this.PlayIntroRoutine());
        if (((this.voiceAudioSource != null) 
                    && (this.introVoiceClip != null))) {
            this.voiceAudioSource.clip = this.introVoiceClip;
            this.voiceAudioSource.Play();
        }
    }
    private System.Collections.IEnumerator PlayIntroRoutine() {
        for (int i = 0; (i < this.lines.Count); i = (i + 1)) {
            if ((this.subtitleText != null)) {
                this.subtitleText.text = this.lines[i].text;
            }
            // With the default three lines the sequence lasts 4.5 + 5 + 4 = 13.5 seconds before
            // the next trigger is activated. An empty list activates it immediately.
            yield return new UnityEngine.WaitForSeconds(this.lines[i].duration);
        }
        if ((this.nextTriggerObject != null)) {
            this.nextTriggerObject.SetActive(true);
        }
        // Runs after the last line, together with the trigger activation, so the terminal changes
        // only when the intro finishes.
        this.Terminal.material = this.newTerminal;
        if ((this.subtitleText != null)) {
            this.subtitleText.text = "";
        }
    }
}
