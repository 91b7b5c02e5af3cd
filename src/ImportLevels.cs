/*
 * On start, opens a load dialog filtered to PNG layouts. It loads the first chosen file into the
 * level texture and copies it into the persistent data folder under its own file name. Every
 * chosen path is logged, but only the first one is used.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using SimpleFileBrowser;

public class ImportLevels : MonoBehaviour
{
    public Texture2D level;
    void Start() {
        FileBrowser.SetFilters(false, new FileBrowser.Filter("Rolling Sky Level", ".png"));
        FileBrowser.SetDefaultFilter( ".png" );
	    FileBrowser.SetExcludedExtensions( ".lnk", ".tmp", ".zip", ".rar", ".exe" );

	    FileBrowser.AddQuickLink( "Users", "C:\\Users", null );

	    StartCoroutine( ShowLoadDialogCoroutine() );
    }

    IEnumerator ShowLoadDialogCoroutine()
	{
		yield return FileBrowser.WaitForLoadDialog( FileBrowser.PickMode.Files, false, null, null, "Load Level Files", "Play" );

		Debug.Log( FileBrowser.Success );

		if( FileBrowser.Success )
		{
			for( int i = 0; i < FileBrowser.Result.Length; i++ )
				Debug.Log( FileBrowser.Result[i] );
            level.LoadImage(File.ReadAllBytes(FileBrowser.Result[0]));
            string destinationPath = Path.Combine(Application.persistentDataPath, FileBrowserHelpers.GetFilename( FileBrowser.Result[0] ) );
			
			FileBrowserHelpers.CopyFile( FileBrowser.Result[0], destinationPath);
		}
    }
}
