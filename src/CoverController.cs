/// <summary>
/// Keeps a hinged cover locked until its screw count reaches zero, then swings it open once.
/// OnScrewRemoved counts screws down, and TryOpenCover refuses while any screws remain or once the
/// cover has opened. OpenRoutine plays a voice clip and rotates the cover from the rotation
/// captured at Start to that rotation combined with openRotationOffset.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Collider))]
public class CoverController : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("Настройки")]
    [UnityEngine.SerializeField()]
    public int remainingScrews = 2;
    [UnityEngine.SerializeField()]
    private UnityEngine.Vector3 openRotationOffset = new UnityEngine.Vector3(-90, 0, 0);
    [UnityEngine.SerializeField()]
    private float openSpeed = 2f;
    public bool IsUnlocked {
        get {
            return (this.remainingScrews <= 0);
        }
    }
    public bool IsOpen {
        get {
            return this.isOpen;
        }
        set {
            this.isOpen = value;
        }
    }
    private bool isOpen = false;
    private UnityEngine.Quaternion closedRotation;
    private UnityEngine.Quaternion openRotation;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioSource voiceAudioSource;
    [UnityEngine.SerializeField()]
    private UnityEngine.AudioClip voiceClip;
    private void Start() {
        this.closedRotation = this.transform.localRotation;
        // The offset is applied in the cover's local frame on top of whatever rotation it has at
        // Start, so the scene must place the cover in its closed pose.
        this.openRotation = (this.closedRotation * UnityEngine.Quaternion.Euler(this.openRotationOffset));
    }
    public void OnScrewRemoved() {
        // Clamping at zero keeps extra removals from driving the count negative, so IsUnlocked
        // stays true.
        this.remainingScrews = UnityEngine.Mathf.Max(0, (this.remainingScrews - 1));
        UnityEngine.Debug.Log(string.Format("Винт выкручен! Осталось винтов: {0}", this.remainingScrews));
    }
    public void TryOpenCover() {
        if (this.isOpen) {
            return;
        }
        if ((this.remainingScrews > 0)) {
            UnityEngine.Debug.Log(string.Format("Крышка заперта! Нужно выкрутить ещё {0} винта.", this.remainingScrews));
            return;
        }
        this.StartCoroutine(this.OpenRoutine());
    }
    private System.Collections.IEnumerator OpenRoutine() {
        // This is set before the first yield, so a second TryOpenCover during the animation
        // returns early instead of starting another swing.
        this.isOpen = true;
        float t = 0;
        if (((this.voiceAudioSource != null) 
                    && (this.voiceClip != null))) {
            this.voiceAudioSource.clip = this.voiceClip;
            this.voiceAudioSource.Play();
        }
        for (
        ; (t < 1f); 
        ) {
            // t grows by deltaTime times openSpeed, so the default of 2 finishes the swing in
            // about half a second.
            t = (t + (UnityEngine.Time.deltaTime * this.openSpeed));
            this.transform.localRotation = UnityEngine.Quaternion.Slerp(this.closedRotation, this.openRotation, t);
            yield return null;
        }
        // Snaps to the exact open pose, because t usually jumps past 1 between frames.
        this.transform.localRotation = this.openRotation;
    }
}
