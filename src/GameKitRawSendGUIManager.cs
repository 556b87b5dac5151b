/*
 * Draws a column of GameKit test buttons. Start caches the first GameKitTestObject in the scene,
 * and the raw-send button uses that cached object. The last button ends the session before loading
 * GameKitTestScene.
 */
using UnityEngine;


public class GameKitRawSendGUIManager : MonoBehaviour
{
	private GameKitTestObject _testGameObject;


	void Start()
	{
		var testGameObjects = FindSceneObjectsOfType( typeof( GameKitTestObject ) ) as GameKitTestObject[];
		if( testGameObjects.Length == 0 )
		{
			Debug.Log( "could not find any GCTestObjects in the scene!" );
			return;
		}

		_testGameObject = testGameObjects[0];
	}



	void OnGUI()
	{
		// x is passed as each button's top edge and grows by yHeight per row. y stays fixed as the
		// left edge at 10.
		var x = 5f;
		var y = 10f;
		var yIncrement = 30f;
		var yHeight = 35f;
		var width = 160f;

		// first column
		if( GUI.Button( new Rect( y, x, width, yIncrement ), "Show Peer Picker" ) )
			GameKitBinding.showPeerPicker( true );

		if( GUI.Button( new Rect( y, x += yHeight, width, yIncrement ), "Send Raw Data to Peers" ) )
			_testGameObject.sendRawBytes();

		if( GUI.Button( new Rect( y, x += yHeight, width, yIncrement ), "Invalidate Session" ) )
			GameKitBinding.invalidateSession();

		// Advancing by twice yHeight leaves an empty row above this button.
		if( GUI.Button( new Rect( y, x += yHeight * 2, width, yIncrement ), "Back to First Scene" ) )
		{
			GameKitBinding.invalidateSession();
			Application.LoadLevel( "GameKitTestScene" );
		}
	}
}
