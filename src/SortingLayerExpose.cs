/*
 * Applies the stored sorting layer name and order to the MeshRenderer on Awake and on each enable;
 * setting either property from code also writes straight through to the renderer.
 */
using UnityEngine;

public class SortingLayerExpose : MonoBehaviour {

    public string sortingLayerName = "Default";
    public int sortingOrder;

    public string SortingLayerName {
        get {
            return sortingLayerName;
        }
        set {
            sortingLayerName = value;
            GetComponent<MeshRenderer>().sortingLayerName = value;
        }
    }
    public int SortingOrder {
        get {
            return sortingOrder;
        }
        set {
            sortingOrder = value;
            GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
            print("asdf");
        }
    }

    public void Awake() {
        Run();
    }

    private void OnEnable() {
        Run();
    }

    public void Run() {
        GetComponent<MeshRenderer>().sortingLayerName = sortingLayerName;
        GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }
}
