/*
 * Runs a gear puzzle in which gear sliders move between five fixed x slots and a sliding puzzle
 * part. The grid array records which gear id occupies each slot, and the part's snap position
 * picks a window of three slots whose gears are enabled. CanMove lets a gear move only while the
 * part rests at a snap point and no other gear shares its x. The puzzle is solved when gears[1],
 * gears[0] and gears[2] sit left to right on the part, and solving or skipping disables the gears
 * and reports LeftBagOpened.
 */
using UnityEngine;
using System.Linq;
using System;

//  Handles gear puzzle
public class Closeup15_10 : Closeup
{
  //  Singleton
  public static Closeup15_10 instance;
  private int currentState;
  public Slider puzzlePart;
  public UseTarget puzzlePartTarget1;
  public GearSlider[] gears;
  /// <summary>
  /// Gear id for each x slot, indexed like xPositions, with -1 marking an empty slot.
  /// </summary>
  private int[] grid = {2, -1, -1, 
                        1, 0};

  //  Use predefined positions since gear's positions
  //  might change due to floating point discrepancies
  private float[] xPositions = {-3.15f, -1.56f, 0.04f, 1.63f, 3.23f}; 


  public override void Init()
  {
    instance = this;
    AssignPositions();
  }

  private void AssignPositions()
  {
    foreach(var gear in gears)
    {
      // Sets the y of each gear's stored last position to 0, and Snapped compares this value
      // against 1 when deciding whether to clear a slot.
      gear.lastPosition.y = 0;
    }
  }

  private void PuzzleComplete()
  {
    OnComplete();
    level.CloseupAction("LeftBagOpened");
    Sounds.instance.Play("keyLocking", 1f, false, false);
    puzzlePart.Enable(false, true);
    EnableGears(false);
  }

  private void EnableGears(bool flag)
  {
    foreach(var gear in gears)
    {
      gear.Enable(flag, true);
    }
  }

  public override void ComponentAction(BaseComponent component, float value, string action = "")
  {
    //  Make the puzzle part graspable
    if(component.gameObject.name.Contains("puzzlePartTarget"))
    {
      puzzlePartTarget1.Enable(false, true);
      puzzlePart.gameObject.SetActive(true);
      canSkip = true;
      ActivateElements();
    }

    if(component.gameObject.name == "elementTop" && action == "snap")
    {
      // Snap values 0, 0.5 and 1 map to windows starting at slots 0, 1 and 2, so with five slots
      // the window never runs past index 4.
      currentState = (int)(value * 2f);
      ActivateElements();
    }
  }

  //  Recalculate puzzle and set active grid elements
  private void ActivateElements()
  {
    //  First disable everything
    foreach(var gear in gears)
    {
      // Gears already fully moved onto the part (progress 1) stay enabled.
      if(gear.progress < 1f)
      {
        gear.enabled = false;
      }
    }

    //  Enable current elements
    for(int i = currentState; i < currentState + 3; i++)
    {
      if(grid[i] != -1)
      {
        gears[grid[i]].enabled = true;
      }
    }
  }

  //  Handle snaping events
  public void Snapped(GearSlider gearSlider, float snapValue)
  {
    // For example, a gear at x -1.58 is within 0.05 of -1.56, so it gets index 1.
    int index = GetPositionIndex(gearSlider.transform.position.x);

    //  Completed?
    if(snapValue == 1f)
    {
      //  Group with main
      gearSlider.transform.parent = puzzlePart.transform;

      // The gear's old slot is cleared unless its last position had a y of 1.
      if(gearSlider.lastPosition.y != 1)
      {
        grid[index] = -1;
      }
      CheckPuzzle();
    }
    else if (snapValue == 0f)
    {
      // A gear snapped back to the row is reparented to this closeup, and its id is written into
      // the slot it landed in.
      gearSlider.transform.parent = transform;
      grid[index] = gearSlider.id;
    }
  }

  //  Check order of the top three gears
  private void CheckPuzzle()
  {
    // Every gear must be more than halfway onto the part before their order is checked.
    if(gears.Any(g => g.progress <= 0.5))
    {
      return;
    }

    if(gears[0].transform.position.x < gears[2].transform.position.x)
    {
      if(gears[1].transform.position.x < gears[0].transform.position.x)
      {
        PuzzleComplete();
      }
    }
  }

  //  Get index by predefined x positions
  private int GetPositionIndex(float gearSliderPos)
  {
    for(int i = 0; i < xPositions.Length; i++)
    {
      float xPos = xPositions[i];

      if(Mathf.Abs(gearSliderPos - (float)
            System.Math.Round(xPos, 
                              2, 
                              System.MidpointRounding.AwayFromZero)) < 0.05f)
      {
        return i;
      }
    }
    return -1;
  }

  //  Check for collisions
  public bool CanMove(GearSlider gear)
  {
    // Position of the puzzle part along its track, from 0 at the start to 1 at the end.
    float progress = Mathf.InverseLerp(puzzlePart.startPosition.x, 
                                       puzzlePart.endPosition.x, 
                                       puzzlePart.transform.position.x);

    bool noCollision = true;
    foreach(var gearSlider in gears)
    {
      if(gearSlider == gear)
      {
        continue;
      }

      if(Math.Abs(gearSlider.transform.position.x - gear.transform.position.x) < 0.03f)
      {
        noCollision = false;
      }
    }

    // A gear may move only when the part sits at one of its three snap points, within 0.01, and no
    // other gear is within 0.03 on x.
    return (Math.Abs(progress - 1f) < 0.01f || 
            Math.Abs(progress - 0.5f) < 0.01f || 
            Math.Abs(progress) < 0.01f) && noCollision;
  }

  public override void SkipPuzzle()
  {
    base.SkipPuzzle();
    EnableGears(false);
    puzzlePart.Enable(false, true);
    Invoke("FinishPuzzle", 0.8f);
  }

  private void FinishPuzzle()
  {
    // Places the gears in the winning left-to-right order: gears[1], gears[0], then gears[2].
    gears[1].endPosition.x = -1.66f;
    gears[0].endPosition.x = -0.07f;
    gears[2].endPosition.x = 1.53f;

    foreach(var gear in gears)
    {
      gear.enabled = false;
      // Subtracts the part's end y because the position is then applied as a local position under
      // the part.
      gear.endPosition.y -= puzzlePart.endPosition.y;
      gear.transform.parent = puzzlePart.transform;
      gear.transform.localPosition = gear.endPosition;
    }
    PuzzleComplete();
  }
}
