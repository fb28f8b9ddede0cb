using UnityEngine;
using UnityEngine.UI;
public class CandleLiftUI : MonoBehaviour
{
    Slider slider;
    // Start is called before the first frame update
    void Start()
    {
        slider = GetComponent<Slider>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.curPlayer != null)
        {
            // Shows remaining life as a 0 to 1 fraction for the slider.
            slider.value = GameManager.instance.curPlayer.curlifeTime / GameManager.instance.curPlayer.fullLifeTime;
        }
        else
        {
            // Without a current player the bar reads empty.
            slider.value = 0;
        }
    }
}
