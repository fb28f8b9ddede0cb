/*
 * Drains a candle's life each frame and restarts the level when it runs out. Holding Shift burns
 * it 1.5 times faster, shows the flame and grows the mask; otherwise the flame hides and the mask
 * shrinks with remaining life. Each light coroutine stops the one stored before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
public class Candle : MonoBehaviour
{

    public float fullLifeTime=100f;//총 수명 시간
    public float curlifeTime=100f;//현재 잔여시간
    public float defaultBurnSpeed;//기본 소비속도
    [HideInInspector]
    public float burnSpeed;//현재 소비속도
    public Light2D myLight;// 안의 불 끈값 조정하려 쓰는 컴포넌트
    public ParticleSystem fireParticle;
    public Transform mask;
    public bool isBurning = false;
    Coroutine coroutine;// 실행하는 코루틴
    float defaultOuterRadius;
    float defaultInnerRadius;
    // Start is called before the first frame update
    void Start()
    {
        // Life always starts full, overriding any Inspector value.
        curlifeTime = fullLifeTime;
        defaultOuterRadius = myLight.pointLightOuterRadius;
        defaultInnerRadius= myLight.pointLightInnerRadius;
         
    }

    // Update is called once per frame
    void Update()
    {
        // Burns burnSpeed per second, whatever the frame rate.
        curlifeTime -= burnSpeed * Time.deltaTime;
        // Checked before input so an exhausted candle restarts the level without starting another
        // coroutine this frame.
        if (curlifeTime < 0)
        {
            GoDie();
            return;
        }

        if (Input.GetKey(KeyCode.LeftShift)|| Input.GetKey(KeyCode.RightShift))
        {
            burnSpeed = defaultBurnSpeed*1.5f;
            coroutine=StartCoroutine(LightUp());
        }
        else
        {
            burnSpeed = defaultBurnSpeed;
            coroutine =  StartCoroutine(LightDown());
        }

    }
    public void GoDie()
    {

        GameManager.instance.RestartLevel();

    }
    IEnumerator LightUp()
    {

        // StartCoroutine runs this body up to its first yield before the handle is stored, so
        // coroutine here still holds the previous one.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        isBurning = true;
       
        fireParticle.transform.localScale = new Vector3(1,1,1);
        // Grows 0.01 per frame: from scale 1 it reaches 1.5 after 50 frames.
        while (mask.localScale.x <1.5f)
        {
            mask.localScale += new Vector3(0.01f, 0.01f, 0);

           
            yield return new WaitForEndOfFrame();
        }
        

    }
    IEnumerator LightDown()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        isBurning = false;
        
        fireParticle.transform.localScale = new Vector3(0, 0, 0);
        // Target falls with remaining life: 1.0 when full, 0.65 at half, 0.3 when empty.
        while (mask.localScale.x > 0.7f*(curlifeTime/fullLifeTime)+0.3f)
        {
            mask.localScale -= new Vector3(0.01f, 0.01f, 0);
            
            yield return new WaitForEndOfFrame();
        }
        

    }
    IEnumerator Die()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        isBurning = false;
       
        // Removes the candle once the radius reaches zero.
        while (myLight.pointLightOuterRadius > 0)
        {
            myLight.pointLightOuterRadius -= 0.08f;
         
            
            yield return new WaitForEndOfFrame();
        }
        Destroy(transform.gameObject);

    }
}
