/*
 * Keeps the object holding this component alive when scenes change.
 */
using UnityEngine;

public class BGM : MonoBehaviour
{




    void Start()
    {
        DontDestroyOnLoad(gameObject);

    }
}
