/// <summary>
/// A keypad key. The keycap object's own name is the key pressed: Press appends it to the input
/// text that Enter compares with the code. Ending starts the ending cutscene.
/// </summary>
public class KlickTokeycap : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField()]
    private TMPro.TextMeshPro input;
    public void Press(string key) {
        this.input.text = (this.input.text + key);
    }
    public void Ending() {
        EndGameCutscene.Instance.TriggerEndGame();
    }
}
