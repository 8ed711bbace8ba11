using UnityEngine;
using LitJson; 

public partial class showOffLineUI : MonoBehaviour {

public Texture[] showOffLine_Textures =new Texture [2];//"オフライン" テクスチャ
private int board_X;
private int board_Y;
private int EscFrame = -1;

private  void  Start (){
	board_X = (Screen.width-showOffLine_Textures[0].width)/2;
	board_Y = (Screen.height-showOffLine_Textures[0].height)/2;
	
}

private  void  Update (){

}

private  void  OnGUI (){
	// P1 takes priority: if both are offline, only texture 0 is drawn.
	if (customize.P1_offLine==true){
 		// Recomputed each call so the image stays centred after a resize; e.g. width 1920 and
 		// texture 400 give x = 760.
 		board_X = (Screen.width-showOffLine_Textures[0].width)/2;
		board_Y = (Screen.height-showOffLine_Textures[0].height)/2;
		GUI. DrawTexture (new Rect (board_X,board_Y,showOffLine_Textures[0].width,showOffLine_Textures[0].height), showOffLine_Textures[0]);
	}else if (customize.P2_offLine==true){
 		board_X = (Screen.width-showOffLine_Textures[1].width)/2;
		board_Y = (Screen.height-showOffLine_Textures[1].height)/2;
		GUI. DrawTexture (new Rect (board_X,board_Y,showOffLine_Textures[1].width,showOffLine_Textures[1].height), showOffLine_Textures[1]);
	}

	// Escape is checked only while a player is offline, inside OnGUI, which can run several times
	// per frame while GetKeyDown stays true; EscFrame sends the message once a frame.
	if(customize.P1_offLine==true || customize.P2_offLine==true){
		if(Input.GetKeyDown(KeyCode.Escape) && EscFrame!=Time.frameCount){
			EscFrame=Time.frameCount;
			GameFifo.SendMsg("EscGame","1P");

			Application.Quit ();

                    
		}
	
	}

}

}
