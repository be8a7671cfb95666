using UnityEngine;

/// <summary>
/// Stage n is unlocked when its first level, at index (n-1)*4+1, is unlocked. Stage 2 checks index
/// 5, and a press on a locked stage does nothing.
/// </summary>
public class StageSelectButton : Button 
{
	public Material on;
	public Material off;

	public Vector3 zoomTo;

	public int stage = 1;

	public override void Init() 
	{
		SaveManager.Init();
		renderer.sharedMaterial = SaveManager.levelUnlocked[(stage - 1)*4 + 1] ? on : off;
	}

	public override void Action()
	{
		if (SaveManager.levelUnlocked[(stage - 1)*4 + 1])
			LevelSelection.instance.SelectStage(stage);
			
	}
}
