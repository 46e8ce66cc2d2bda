using UnityEngine;

/// <summary>
/// Fills the grid three buttons per row, starting one column left and one row below the prefab
/// button, which serves as the layout origin.
/// </summary>
public class GenerateLevelButtonsScript : MonoBehaviour 
{
	public int numberOfLevels;
	public int alreadySpawnedButtons;

	public GameObject prefabButton; 

	private int _iNumberOfButtonsToSpawn; 

	private const float spacingInLine = 2.2f;
	private const float spacingOfLines = 2.5f; 

	private float _fNextY;
	private float _fNextX; 

	void Start () 
	{
		// subtract the already spawned buttons from numberOfLevels
		// so you will have values of how many levels we need to instantiate 
		_iNumberOfButtonsToSpawn = numberOfLevels  - alreadySpawnedButtons;

		_fNextY = prefabButton.transform.localPosition.y - spacingOfLines;
		_fNextX = prefabButton.transform.localPosition.x - spacingInLine;

		int buttonsInLine = 0; 
		for(int i = 0; i < _iNumberOfButtonsToSpawn; i++)
		{
			GameObject bt;
			bt = Instantiate(prefabButton);
			
			// Names go on from the buttons already in the scene, so with three the first spawned
			// button reads as level 4.
			bt.name = (i + alreadySpawnedButtons + 1).ToString(); 
			bt.transform.parent = transform; 
			bt.transform.localScale = new Vector3(1, 1, 1);

			bt.transform.localPosition = new Vector3(_fNextX, _fNextY, prefabButton.transform.localPosition.z);

			buttonsInLine++; 
			// After the third button, drop a row and reset X; e.g. X offsets run -2.2, 0, 2.2
			// relative to the prefab.
			if(buttonsInLine == 3)
			{
				buttonsInLine = 0; 
				_fNextY -= spacingOfLines;
				_fNextX = prefabButton.transform.localPosition.x - spacingInLine;
			}
			else
			{
				_fNextX += spacingInLine;
			}

		}


	}




}
