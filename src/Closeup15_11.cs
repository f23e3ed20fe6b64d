/*
 * Runs a memory matching puzzle. Init gives each light its grid index and a back reference, and
 * clicks then collect two distinct cells. Matching memory ids disable both cells, while a mismatch
 * turns both off. Eight matches complete the puzzle and report MemoryPuzzleSolved, and closing or
 * skipping reports UpdatePuzzle to the level.
 */
using UnityEngine;

//  Handles memory puzzle
public class Closeup15_11 : Closeup
{
  //  Singleton
  public static Closeup15_11 instance;
  public MemoryLight[] lights;
  private int matched;
  private int firstId = -1;
  private int secondId = -1;

  public override void Init()
  {
    instance = this;

    for(int i = 0; i < lights.Length; i++)
    {
      lights[i].gridId = i;
      lights[i].main = this;
    }
  }

  //  Handles two light selection
  public void Clicked(MemoryLight memoryLight)
  {
    if(firstId == -1)
    {
      firstId = memoryLight.gridId;
    }
    else if(secondId == -1 && firstId != memoryLight.gridId)
    {
      secondId = memoryLight.gridId;
    }

    if(secondId != -1 && firstId != -1)
    {
      CheckLights(lights[firstId], lights[secondId]);
    }
  }

  private void CheckLights(MemoryLight first, MemoryLight second)
  {
    // The selection resets before the comparison, so the next click starts a new pair whatever the
    // result.
    firstId = -1;
    secondId = -1;

    if(first.memoryId == second.memoryId)
    {
      matched++;
      first.Enable(false, true);
      second.Enable(false, true);

      if(matched == 8)
      {
        PuzzleComplete();
      }
    }
    else
    {
      first.TurnOff();
      second.TurnOff();
    }
  }

  private void PuzzleComplete()
  {
    OnComplete();
    level.CloseupAction("MemoryPuzzleSolved");
  }

  public override void Close()
  {
    level.CloseupAction("UpdatePuzzle");
  }

  public override void SkipPuzzle()
  {
    base.SkipPuzzle();
    EnableLights(false);
    Invoke("FinishPuzzle", 0.8f);
  }

  private void FinishPuzzle()
  {
    foreach(var light in lights)
    {
      light.lightActive = true;
      // Skipping flips every lever and fades every light fully in.
      light.lever.transform.localScale = new Vector3(1f, -1f, 1f);
      LeanTween.alpha(light.memoryLight, 1f, 0.3f);
    }
    level.CloseupAction("UpdatePuzzle");
    PuzzleComplete();
  }

  private void EnableLights(bool flag)
  {
    foreach(var light in lights)
    {
      light.Enable(flag, true);
    }
  }
}
