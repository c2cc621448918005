/// <summary>
/// Hides two clickable objects one at a time and, once both are gone, shows a third object at an
/// optional spawn point. TryClickTarget matches the clicked object against firstObject and
/// secondObject, plays the click voice for each new match, and calls CompleteCombination when both
/// flags are set. CompleteCombination advances the sequence while myObject is inactive in the
/// hierarchy: it changes the screen material, activates the next trigger, plays dialogue and
/// restores Next. Otherwise it calls Ending on T. IsTarget answers the same question as
/// TryClickTarget without changing anything.
/// </summary>
public class DoubleObjectCombiner : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("Объекты, по которым нужно кликнуть")]
    [UnityEngine.SerializeField()]
    private UnityEngine.GameObject firstObject;
    [UnityEngine.SerializeField()]
    private UnityEngine.GameObject secondObject;
    [UnityEngine.HeaderAttribute("Третий объект (появляется взамен)")]
    [UnityEngine.SerializeField()]
    private UnityEngine.GameObject thirdObject;
    [UnityEngine.SerializeField()]
    private UnityEngine.Transform spawnPoint;
    [UnityEngine.HeaderAttribute("Опции")]
    [UnityEngine.SerializeField()]
    private bool consumeToolOnSuccess;
    /// <summary>
    /// These flags only ever go from false to true here, so each object counts once for the
    /// lifetime of this component.
    /// </summary>
    private bool firstActivated = false;
    private bool secondActivated = false;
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
    private UnityEngine.AudioClip voice;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioClip voiceClip;
    [UnityEngine.HeaderAttribute("экраны")]
    [UnityEngine.SerializeField()]
    private UnityEngine.Renderer targetRenderer;
    [UnityEngine.SerializeField()]
    private UnityEngine.Material newMaterial;
    [UnityEngine.SerializeField()]
    private UnityEngine.GameObject myObject;
    [UnityEngine.SerializeField()]
    private KlickTokeycap T;
    public bool TryClickTarget(UnityEngine.GameObject clickedObject) {
        // Returns true only when this click hid one of the two objects. A repeat click on an
        // already hidden object, or a click on any other object, returns false.
        bool activated = false;
        // Because of the else, one call activates at most one of the two objects.
        if (((clickedObject == this.firstObject) 
                    && (this.firstActivated == false))) {
            this.firstActivated = true;
            this.firstObject.SetActive(false);
            UnityEngine.Debug.Log("Первый объект активирован и скрыт!");
            activated = true;
            this.StartCoroutine(this.PlayClickVoiceRoutine());
        }
        else {
            if (((clickedObject == this.secondObject) 
                        && (this.secondActivated == false))) {
                this.secondActivated = true;
                this.secondObject.SetActive(false);
                UnityEngine.Debug.Log("Второй объект активирован и скрыт!");
                activated = true;
                this.StartCoroutine(this.PlayClickVoiceRoutine());
            }
        }
        // Example: clicking the first object and then the second hides each in turn, and on the
        // second call both flags are true, so the combination completes in that same call.
        if ((this.firstActivated && this.secondActivated)) {
            this.CompleteCombination();
        }
        return activated;
    }
    private void CompleteCombination() {
        // When thirdObject is unassigned nothing at all happens on completion, including the next
        // trigger and the Ending call.
        if ((this.thirdObject != null)) {
            if ((this.spawnPoint != null)) {
                this.thirdObject.transform.position = this.spawnPoint.position;
                this.thirdObject.transform.rotation = this.spawnPoint.rotation;
            }
            this.thirdObject.SetActive(true);
            // Taken only when a next trigger is assigned and myObject is inactive. If either
            // condition fails, the else branch calls T.Ending instead.
            if (((this.nextTriggerObject != null) 
                        && (this.myObject.activeInHierarchy == false))) {
                if (((this.targetRenderer != null) 
                            && (this.newMaterial != null))) {
                    this.targetRenderer.material = this.newMaterial;
                }
                this.nextTriggerObject.SetActive(true);
                // These assignments overwrite the serialized dialogue values right before
                // PlayDialogueRoutine reads them, so the Inspector text never shows on this path.
                this.dialogueLine = "Отлично, двигаемся дальше, не расслабляйся";
                this.dialogueDuration = 4f;
                this.StartCoroutine(this.PlayDialogueRoutine());
                if (((this.Next != null) 
                            && (this.origMaterial != null))) {
                    this.Next.material = this.origMaterial;
                }
            }
            else {
                this.T.Ending();
            }
            UnityEngine.Debug.Log("Оба объекта удалены! Третий объект успешно появился.");
        }
    }
    private System.Collections.IEnumerator PlayClickVoiceRoutine() {
        if (((this.voiceAudioSource != null) 
                    && (this.voice != null))) {
            this.voiceAudioSource.clip = this.voice;
            this.voiceAudioSource.Play();
        }
        yield return new UnityEngine.WaitForSeconds(2f);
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
    public bool IsTarget(UnityEngine.GameObject go) {
        // Uses the same conditions as TryClickTarget: an object is a target only until its own
        // flag is set.
        return ((go == this.firstObject) 
                    && (this.firstActivated == false)) | ((go == this.secondObject) 
                    && (this.secondActivated == false));
    }
    [UnityEngine.TextAreaAttribute(2, 4)]
    [UnityEngine.SerializeField()]
    private string dialogueLine = "Питание починено, продолжаем запуск";
    [UnityEngine.SerializeField()]
    private float dialogueDuration = 4.5f;
}
