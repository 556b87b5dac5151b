using UnityEngine;

/// <summary>
/// A single shared pop-up. The static initialized flag makes later Init calls reuse the objects
/// built by the first one.
/// </summary>
public class MessageBox : MonoBehaviour {
	public enum messageType{
		error,
		notification
	}
	private messageType type = messageType.notification;	
	/*** Notification Control ***/
	public Texture2D buttonSkin;
	public string buttonText = string.Empty;
	public string messageText = string.Empty;
	public GUITexture errorBGCanvas;
	GUITexture buttonSkinCanvas;
	public GameObject messageGO;
	public GameObject button;
	public static bool initialized;
	public void Init(string textForButton, string textForMesasge, string textureForWindow, string textureForButton, messageType setType){
		// Awake is called directly so messageGO is found or created before it is used; it also
		// runs automatically.
		Awake();//get the gameobject
		type = setType;
		if(!initialized || messageGO.transform.Find("Button") == null){//if we have not already made this messagebox/popup
			if(type == messageType.error){
				//Notification Camera: Must be created before button to allow the canvas to work
				Camera messageCamera = messageGO.AddComponent(typeof(Camera)) as Camera; 
				messageGO.AddComponent(typeof(GUILayer));
				messageGO.AddComponent(typeof(AudioSource));
			    messageCamera.enabled = true;
			    messageCamera.transform.gameObject.tag = "MainCamera";
				GameObject.Find("Main Camera").active = false;
			}
			
			//Button
			button = new GameObject("Button");
			button.transform.parent = messageGO.transform;
			buttonSkinCanvas = button.AddComponent<GUITexture>();		
			buttonSkinCanvas.pixelInset = new Rect(0.85f*Screen.width, 0.75f*Screen.height, -1*(0.7f*Screen.width), -1*(0.9f*Screen.height));

			//Message box text
			GUIText message = messageGO.AddComponent<GUIText>();
			message.pixelOffset = new Vector2(0.5f*Screen.width, 0.5f*Screen.height);
			message.text = messageText;
			
			//Error message BG
			errorBGCanvas = messageGO.AddComponent<GUITexture>();//must be added last to prevent errors
			errorBGCanvas.pixelInset = new Rect(0.65f*Screen.width, 0.65f*Screen.height, -1 *(0.3f*Screen.width), -1 *(0.3f*Screen.height));

			if(type == messageType.error){//add black bg camera - stops user from seeing  menu
				GameObject blackBG = new GameObject();
				blackBG.transform.parent = messageGO.transform;
				blackBG.name = "Black BG";
				GUITexture cameraBG = blackBG.AddComponent<GUITexture>();
				cameraBG.pixelInset = new Rect(0.5f*Screen.width, 0.5f*Screen.height, 0, 0);			
				cameraBG.texture = Resources.Load("Black", typeof(Texture2D)) as Texture2D;
			}
			initialized = true;
		} else{ //we get the old ones!
			errorBGCanvas = messageGO.GetComponent(typeof(GUITexture)) as GUITexture;
			// Reuse depends on the object names Notification and Button set when the pop-up was
			// first built.
			buttonSkinCanvas = GameObject.Find("Notification/Button").GetComponent(typeof(GUITexture)) as GUITexture;
		}
		
		//Set message text
		buttonText = textForButton;
		messageText = textForMesasge;
		(messageGO.GetComponent(typeof(GUIText)) as GUIText).text = messageText;

		errorBGCanvas.texture = Resources.Load(textureForWindow, typeof(Texture2D)) as Texture2D; //Notification window
		buttonSkinCanvas.texture = Resources.Load(textureForButton, typeof(Texture2D)) as Texture2D; //Notification button
	}
	
	
	public void Awake() {//Make new GameObject for everything - cleaner!
		messageGO = GameObject.Find("Notification");
		if(messageGO == null) {
			messageGO = new GameObject("Notification");
			// Adds another component of this type to the new object; that component's own Awake
			// then finds the object by name.
			messageGO.AddComponent(GetType());
		}
	} 

	//Sent to all game objects - check if need to dismiss popup
	void Update() { 
		//We create a new rect, of the button size then we make sure that when we let go of the mouse button that the mouse is still over the rect and if it is, we quit and destroy 
		Rect test = new Rect(0.35f*Screen.width, Screen.height - 0.79f*Screen.height,  0.3f*Screen.width, 0.1f*Screen.height);
	    // Only error pop-ups react. The button area is measured from the bottom of the screen,
	    // matching Input.mousePosition.
	    if(test.Contains(Input.mousePosition) && Input.GetMouseButtonUp(0) && type == messageType.error) {		
			Application.Quit();
			// Destroy is delayed 0.1 s so Update does not handle the same click twice.
			Destroy(messageGO, 0.1f); // 0.1s delay is required to stop spazing! scripts executed twice!
			initialized = false;
		}
	}	
}
