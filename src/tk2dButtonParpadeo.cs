/*
 * Makes a tk2d sprite pulse on a repeating timer: it can periodically scale the object up and
 * back, tween its color to GlowColor and back, or both. Each effect method re-schedules itself
 * with Invoke every timeloop seconds, and disabling the object stops running tweens and cancels
 * both schedules.
 */
using UnityEngine;

public class tk2dButtonParpadeo : MonoBehaviour {
    tk2dSprite sprite2dd;

    tk2dBaseSprite sprite2d;
    public bool effect_glow;
    public bool effect_scale;

    public float timeloop = 3f;
    public float animationtime = 1f;

    public iTween.EaseType ScaleEase;
    Color initialColor;
    Color fromColor;
    public Color GlowColor;

    float alphacolor = 1.0f;

    void Start (){
        sprite2d = GetComponent<tk2dBaseSprite>();
        // Kept as the color that every glow cycle returns to.
        initialColor = sprite2d.color;

        if (effect_scale)
            Invoke ("scaleON", timeloop);

        if (effect_glow) {
            fromColor = sprite2d.color;
            Invoke ("glowON", timeloop);
        }
    }
    void OnDisable(){
        iTween.Stop (this.gameObject);
        CancelInvoke ("scaleON");
        CancelInvoke ("glowON");
    }
    void scaleON (){

        //scale UP
        iTween.ScaleTo(this.gameObject,iTween.Hash("x",1.05f,"y",1.05f,"time",this.animationtime,"easetype",this.ScaleEase,"looptype",iTween.LoopType.none));
        //scale DOWN Always
        iTween.ScaleTo(this.gameObject,iTween.Hash("x",1f,"y",1f,"time",this.animationtime,"delay",0.5f,"easetype",this.ScaleEase,"looptype",iTween.LoopType.none));

        // Re-arming here makes the pulse repeat; with default values it fires every 3 seconds.
        Invoke ("scaleON", timeloop);
    }

    void glowON (){

        //glow UP
        iTween.ValueTo(this.gameObject,iTween.Hash("from",fromColor,"to",GlowColor,"time",this.animationtime,"OnUpdate","updateGlow","easetype","linear","looptype",iTween.LoopType.none));
        //glow DOWN Always
        iTween.ValueTo(this.gameObject,iTween.Hash("from",GlowColor,"to",initialColor,"time",this.animationtime,"delay",0.5f,"OnUpdate","updateGlow","easetype","linear","looptype",iTween.LoopType.none));

        Invoke ("glowON", timeloop);
    }

    /// <summary>
    /// iTween calls this on each tween step with the interpolated color.
    /// </summary>
    void updateGlow(Color newcolor){
        // Stored so that the next cycle's fade-in starts from the last color actually shown.
        fromColor = newcolor;
        sprite2d.color = fromColor;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
