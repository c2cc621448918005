/// <summary>
/// Flies a picked-up item toward a destination transform and removes it on arrival. StartPulling
/// records the target and the PlayerInteraction to notify, and disables the item's collider. Update
/// then moves the item each frame and, once it is within absorbDistance, calls
/// OnCollectibleAbsorbed before destroying the object.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Collider))]
public class CollectibleItem : UnityEngine.MonoBehaviour {
    [UnityEngine.HeaderAttribute("Параметры полёта")]
    [UnityEngine.SerializeField()]
    private float pullSpeed = 12f;
    [UnityEngine.SerializeField()]
    private float absorbDistance = 0.6f;
    private UnityEngine.Transform target;
    private PlayerInteraction collector;
    private bool isPulling = false;
    private UnityEngine.Collider itemCollider;
    public bool IsPulling {
        get {
            return this.isPulling;
        }
    }
    private void Awake() {
        this.itemCollider = this.GetComponent<UnityEngine.Collider>();
    }
    public void StartPulling(UnityEngine.Transform destination, PlayerInteraction player) {
        this.target = destination;
        this.collector = player;
        this.isPulling = true;
        if ((this.itemCollider != null)) {
            this.itemCollider.enabled = false;
        }
    }
    private void Update() {
        if (((this.isPulling == false) 
                    || (this.target == null))) {
            return;
        }
        // MoveTowards never overshoots the target. At the default 12 units per second and 60
        // frames per second the item advances 0.2 units a frame, and absorption starts at 0.6
        // units away.
        this.transform.position = UnityEngine.Vector3.MoveTowards(this.transform.position, this.target.position, (this.pullSpeed * UnityEngine.Time.deltaTime));
        if ((UnityEngine.Vector3.Distance(this.transform.position, this.target.position) <= this.absorbDistance)) {
            this.collector.OnCollectibleAbsorbed();
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
