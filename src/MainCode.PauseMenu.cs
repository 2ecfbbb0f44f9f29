using UnityEngine;


public partial class MainCode : MonoBehaviour 
{
    private void OnGUI()
    {
        // set current attribute gui skin
        GUI.skin = guiSkinMenu;

        // if we are in the pause state
        if( GameGlobals.main_game_state == GameGlobals.MAIN_GAME_STATE.PAUSE )
        {
            // get the main camera
            Camera  camera      = main_camera.camera;
            float   screen_x    = camera.pixelRect.x;
            float   screen_y    = camera.pixelRect.y;
            // Layout is authored for a virtual 1600x900 screen; a 1920x1080 camera rect gives
            // scale 1.2 on both axes.
            float   scale_x     = camera.pixelRect.width / 1600.0f;
            float   scale_y     = camera.pixelRect.height / 900.0f;

            // save the original GUI matrix
            Matrix4x4   matrix_orig     = GUI.matrix;

            // change the matrix so that all GUI controls will have the right scale
            GUI.matrix                  = Matrix4x4.TRS( new Vector3( screen_x, screen_y, 0 ), Quaternion.identity, new Vector3( scale_x, scale_y, 1 ) );

            // basic GUI controls
            Rect        rect        = new Rect( 800 - 360, 450 - 200, 720, 400 );
            TextManager text_man    = TextManager.Instance;

            GUI.Box( rect, text_man.GetText( "ID_PAUSE" ) );

            // Inside the group, rects are relative to the box, so the buttons follow it.
            GUI.BeginGroup( rect );

            GUI.Label( new Rect( 20, 100, rect.width - 40, 144 ), text_man.GetText( "ID_PAUSE_MESSAGE" ) );
            // Continue sits at bottom right with a 20 px margin: x = 720 - 270 = 450, y = 400 - 68
            // = 332.
            if( GUI.Button( new Rect( rect.width - ( 250 + 20 ), rect.height - ( 48 + 20 ), 250, 48 ), text_man.GetText( "ID_CONTINUE" ) ) )
            {
                // 1 means continue and 2 means quit; the rest of the game reads pauseMode.
                pauseMode = 1;
            }

            if( GUI.Button( new Rect( 20, rect.height - ( 48 + 20 ), 250, 48 ), text_man.GetText( "ID_QUIT" ) ) )
            {
                pauseMode = 2;
            }

            // The group must close before the matrix is restored.
            GUI.EndGroup();

            // restore the GUI matrix to its original state
            GUI.matrix  = matrix_orig;
        }
    }
}
