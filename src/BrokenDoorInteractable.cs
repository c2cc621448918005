/// <summary>
/// Hands an interaction to a skill check and reacts to its outcome. Interact passes StartCheck two
/// delegates. The first, when a next trigger is assigned, activates that trigger, swaps the screen
/// material, starts PlayDialogueRoutine and disables this object's collider. The second only plays
/// the failure clip. PlayDialogueRoutine plays the success clip, shows dialogueLine as a subtitle,
/// puts origMaterial back on Next, then clears the subtitle after dialogueDuration seconds.
/// </summary>
public class BrokenDoorInteractable : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("Ссылка на менеджер проверки")]
    [UnityEngine.SerializeField()]
    private SkillCheckManager skillCheck;
    [UnityEngine.HeaderAttribute("Смена материала на след объекте")]
    [UnityEngine.SerializeField()]
    private UnityEngine.MeshRenderer Next;
    [UnityEngine.SerializeField()]
    private UnityEngine.Material origMaterial;
    [UnityEngine.HeaderAttribute("Следующий триггер")]
    [UnityEngine.SerializeField()]
    private UnityEngine.GameObject nextTriggerObject;
    [UnityEngine.HeaderAttribute("Субтитры и реплика")]
    [UnityEngine.SerializeField()]
    private TMPro.TextMeshProUGUI subtitleText;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioSource voiceAudioSource;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioClip voiceSuc;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioClip voiceFail;
    [UnityEngine.HeaderAttribute("экраны")]
    [UnityEngine.SerializeField()]
    private UnityEngine.Renderer targetRenderer;
    [UnityEngine.SerializeField()]
    private UnityEngine.Material newMaterial;
    public void Interact() {
        // Every effect in this delegate, including the dialogue and the collider shutdown, is
        // skipped when nextTriggerObject is unassigned, so that field must be set for the door to
        // progress.
        this.skillCheck.StartCheck(delegate() {
                if ((this.nextTriggerObject != null)) {
                    this.nextTriggerObject.SetActive(true);
                    if (((this.targetRenderer != null) 
                                && (this.newMaterial != null))) {
                        this.targetRenderer.material = this.newMaterial;
                    }
                    this.StartCoroutine(this.PlayDialogueRoutine());
                    // With its collider off, physics queries no longer hit this object, so a door
                    // that has already succeeded cannot start another check.
                    this.GetComponent<UnityEngine.Collider>().enabled = false;
                }
            }, delegate() {
                if (((this.voiceAudioSource != null) 
                            && (this.voiceFail != null))) {
                    this.voiceAudioSource.clip = this.voiceFail;
                    this.voiceAudioSource.Play();
                }
            });
    }
    private System.Collections.IEnumerator PlayDialogueRoutine() {
        if (((this.voiceAudioSource != null) 
                    && (this.voiceSuc != null))) {
            this.voiceAudioSource.clip = this.voiceSuc;
            this.voiceAudioSource.Play();
        }
        if ((this.subtitleText != null)) {
            this.subtitleText.text = this.dialogueLine;
        }
        if (((this.Next != null) 
                    && (this.origMaterial != null))) {
            this.Next.material = this.origMaterial;
        }
        // The subtitle stays for this fixed wait whatever the clip length; with the default 4.5 it
        // clears about 4.5 seconds after success.
        yield return new UnityEngine.WaitForSeconds(this.dialogueDuration);
        if ((this.subtitleText != null)) {
            this.subtitleText.text = "";
        }
    }
    [UnityEngine.TextAreaAttribute(2, 4)]
    [UnityEngine.SerializeField()]
    private string dialogueLine = "Питание починено, продолжаем запуск";
    [UnityEngine.SerializeField()]
    private float dialogueDuration = 4.5f;
}
