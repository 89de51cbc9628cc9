/*
 * Splash screen that centres a square, screen-height image, registers itself with the Game on the
 * main camera, and after 60 fixed updates, once the login form exists, calls GOGO and destroys
 * itself.
 */
using UnityEngine;
using AdvGame;

public class GameSplash : MonoBehaviour {
	GUITexture img ;
	Game game ;
	int count = 60 ;
	void Start () 
	{
		img = GetComponent<GUITexture>() ;
		img.pixelInset = new Rect((Screen.width - Screen.height)/2f,0,Screen.height,Screen.height) ;
		game = GameObject.Find("Main Camera").GetComponent<Game>() ;
		if(game != null)
		{
			game.GameSplash = this ;
			game.flagGOGO = true ;
		}
	}
	void FixedUpdate()
	{
		if(count>0)
		{
			count -- ;
		}
		if(count <= 0 && game.FrmLogin != null)
		{
			game.GOGO() ;
			game = null ;
			Destroy(gameObject) ;
		}
	}
}
