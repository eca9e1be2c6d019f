using UnityEngine;

public class Interface : MonoBehaviour {
    public static Interface currentInterface;
    
    private int currentWidth;
    private int currentHeight;
    
    /// <summary>
    /// By default, if the current interface is already a T, that one is returned and the old one is
    /// kept. Otherwise the old one is cleared and replaced. The new GameObject is created before
    /// this check, and destroyed again when the existing interface is returned.
    /// </summary>
    public static T Create<T> (bool dontReplaceSimilar = true) where T : Interface {
        GameObject interfaceObject = new GameObject();
        interfaceObject.name = "Interface";
        interfaceObject.transform.localPosition = Vector3.zero;
        // Layer 8 is used for interface objects.
        interfaceObject.layer = 8;
        if (dontReplaceSimilar)
        {
            if (currentInterface is T)
            {
                Destroy(interfaceObject);
                return (T)currentInterface;
            }else if (currentInterface != null)
            {
                currentInterface.Clear();
            }
        }else if (currentInterface != null)
        {
            currentInterface.Clear();
        }
        currentInterface = interfaceObject.AddComponent<T>();
        return (T)currentInterface;
    }
    
    public static void UpdateInterface() {
        if (currentInterface != null) {
            currentInterface.UpdateState();
        }
    }
    
    /// <summary>
    /// The layout is refreshed only when the screen size changes, for example on rotation or a
    /// window resize.
    /// </summary>
    protected virtual void Update () {
        if (currentWidth != Screen.width || currentHeight != Screen.height) {
            currentWidth = Screen.width;
            currentHeight = Screen.height;
            InterfaceCamera.UpdateAspect();
            UpdateInterface();
        }
    }
    
    /// <summary>
    /// Subclasses override this to redo their layout after the screen size changes.
    /// </summary>
    public virtual void UpdateState() { }

    public virtual void Clear() {
        Destroy(gameObject);
    }
}
