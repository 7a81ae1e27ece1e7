/*
 * Shows a floating text by spawning a pooled "InfoText" object at _parent's position, parenting it
 * to _parent and setting its TextMesh to the given message.
 */
using UnityEngine;


namespace Game.UI
{
public class InfoMessages : MonoBehaviour {

    [SerializeField]
    private Transform _parent;

    public void ShowMessage(string message)
    {
        var obj = QuickPool.PoolsManager.Spawn("InfoText", _parent.position, Quaternion.identity);
        var textMesh = obj.GetComponent<TextMesh>();

        // Parented after spawning so the text moves with _parent; the spawned object must carry a
        // TextMesh.
        obj.transform.SetParent(_parent);
        textMesh.text = message;
    }
}
}
