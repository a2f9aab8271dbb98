using UnityEngine;

public class FPSHUD_OnGUI : MonoBehaviour {
    public float updateInterval = 0.5f;
    
    private float accum  = 0; // FPS accumulated over the interval
    private int   frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    
    private float currentFPS;
    
    void Awake ()
    {				
    }
     
    // Use this for initialization
    void Start()
    {
        timeleft = updateInterval;
    }
    
    
    void Update(){
            // A frame with no game time (time scale 0) has no rate to count.
            if (Time.deltaTime == 0) return;
            timeleft -= Time.deltaTime;
            // Time.timeScale over deltaTime is the instantaneous rate; the interval result is the
            // mean of these per-frame rates.
            accum += Time.timeScale/Time.deltaTime;
            ++frames;
            
            // Interval ended - update GUI text and start new interval
            if( timeleft <= 0.0){
                currentFPS = (accum/frames);
                
                timeleft = updateInterval;
                accum = 0.0F;
                frames = 0;
            }
    }
    
    void OnGUI(){
        GUI.color = new Color(0.0f, 0.5f, 0.0f);
        // Also shows the NGUI control scheme and the selected object to follow controller
        // navigation.
        GUI.Label(new Rect(5,0,150,100),string.Format("{0:F2} FPS",currentFPS) + "  "+UICamera.currentScheme.ToString() + "-"+((UICamera.selectedObject!=null)?UICamera.selectedObject.name:"None") ); 
    }
    
}
