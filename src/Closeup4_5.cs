/*
 * Runs a sliding maze shown on a monitor. Each arrow tap slides the pointer in that direction
 * until it reaches the nearest wall in its path or the maze edge. A LineRenderer traces every path
 * taken. While a move is tweening, further arrow and reset taps are ignored, and each UpdateChild
 * call appends the pointer's current position to the trail. When a move ends within 0.1 of the
 * target, the puzzle completes and enables the soap. The reset button returns the pointer to its
 * start and clears the trail.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Closeup4_5 : Closeup {

    public static Closeup4_5 instance;

    public GameObject pointer;

    public Interactable soap;

    private Vector3 startPosition;

    private bool moving;

    public GameObject[] verticalWalls;

    public GameObject[] horizontalWalls;

    private readonly Vector3 targetPosition = new Vector3(1.145f, 1.73f, 0);

    private readonly float[] limits = new float[] {-1.6f, 1.75f, 2.89f, -0.6f};	// left, right, top, bottom

    /// <summary>
    /// Half the pointer's width. A wall blocks a move only when it lies within this distance of the
    /// pointer across the direction of travel, and the pointer stops this far short of it.
    /// </summary>
    private float pointerHalfSize = 0.27f;

    public GameObject lineRenderer;

    private LineRenderer line;

    /// <summary>
    /// World positions of the trail. It is seeded with the pointer's position and grows with the
    /// move start, every UpdateChild frame while moving and each move's end point.
    /// </summary>
    private List<Vector3> linePoints = new List<Vector3>();
    private Vector3 endPosition;

    public override void Init() {
        instance = this;
        startPosition = pointer.transform.localPosition;
        StartMonitor();
    }

    /// <summary>
    /// Adds the LineRenderer at runtime. StartMonitor calls this after ResetPuzzle, so linePoints
    /// is already seeded when UpdateLine copies it in.
    /// </summary>
    private void CreateLine() {
        line = lineRenderer.AddComponent<LineRenderer>();
        line.positionCount = 1;
        line.startWidth = 0.1f;
        line.endWidth = 0.1f;
        line.useWorldSpace = true;
        line.numCornerVertices = 10;
        line.numCapVertices = 10;
        UpdateLine();

        line.sortingOrder = 2;
        line.sortingLayerName = "Default";
    }

    private void UpdateLine() {
        line.positionCount = linePoints.Count;
        for (var i = 0; i < linePoints.Count; i++) {
            line.SetPosition(i, linePoints[i]);
        }
    }

    public override void Tapped(string tapId) {
        // The click sound plays even when the tap is then ignored because a move is running.
        Sounds.instance.Play("Click");
        if (moving) return;
        switch (tapId) {
            case "leftArrow": GoLeft();
                break;
            case "rightArrow": GoRight();
                break;
            case "downArrow": GoDown();
                break;
            case "upArrow": GoUp();
                break;
            case "resetButton": ResetPuzzle();
                break;
        }
    }

    private void ResetPuzzle() {
        pointer.transform.localPosition = startPosition;
        linePoints = new List<Vector3>();
        linePoints.Add(pointer.transform.position);
        // line is still null during the first reset from StartMonitor, which runs before
        // CreateLine.
        if (line != null) UpdateLine();
    }

    private void GoDown() {
        var newY = limits[3];
        for (var i = 0; i < horizontalWalls.Length; i++) {
            var pos = horizontalWalls[i].transform.position;
            var ptPos = pointer.transform.position;
            // A wall counts only when it is below the pointer, above the best stop found so far,
            // and horizontally within the half size. Example: with the pointer at y 2 and walls at
            // y 0.5 and 1 in its column, the wall at 0.5 first gives 0.77. The wall at 1 then
            // gives 1.27, the stop used. In the other order, 0.5 is skipped as not above 1.27.
            if (pos.y <= newY || pos.y >= ptPos.y || Math.Abs(pos.x - ptPos.x) >= pointerHalfSize) continue;
            newY = pos.y + pointerHalfSize;
        }
        MoveToPosition(new Vector3(pointer.transform.localPosition.x, newY, 0));
    }

    private void GoUp() {
        var newY = limits[2];
        for (var i = 0; i < horizontalWalls.Length; i++) {
            var pos = horizontalWalls[i].transform.position;
            var ptPos = pointer.transform.position;
            if (pos.y >= newY || pos.y <= ptPos.y || Math.Abs(pos.x - ptPos.x) >= pointerHalfSize) continue;
            newY = pos.y - pointerHalfSize;
        }
        MoveToPosition(new Vector3(pointer.transform.localPosition.x, newY, 0));
    }

    private void GoLeft() {
        var newX = limits[0];
        for (var i = 0; i < verticalWalls.Length; i++) {
            var pos = verticalWalls[i].transform.position;
            var ptPos = pointer.transform.position;
            if (pos.x <= newX || pos.x >= ptPos.x || Math.Abs(pos.y - ptPos.y) >= pointerHalfSize) continue;
            newX = pos.x + pointerHalfSize;
        }
        MoveToPosition(new Vector3(newX, pointer.transform.localPosition.y, 0));
    }

    private void GoRight() {
        var newX = limits[1];
        for (var i = 0; i < verticalWalls.Length; i++) {
            var pos = verticalWalls[i].transform.position;
            var ptPos = pointer.transform.position;
            if (pos.x >= newX || pos.x <= ptPos.x || Math.Abs(pos.y - ptPos.y) >= pointerHalfSize) continue;
            newX = pos.x - pointerHalfSize;
        }
        MoveToPosition(new Vector3(newX, pointer.transform.localPosition.y, 0));
    }

    void MoveToPosition(Vector3 position) {
        endPosition = position;
        moving = true;
        // Duration is 0.2 seconds per unit of distance, so a 2-unit slide takes 0.4 seconds at the
        // linear ease.
        var time = 0.2f * Vector3.Distance(position, pointer.transform.position);
        linePoints.Add(pointer.transform.position);
        LeanTween.moveLocal(pointer, position, time).setOnComplete(MoveComplete).setEase(LeanTweenType.linear);
    }

    public override void UpdateChild() {
        if (moving && pointer != null) {
            linePoints.Add(pointer.transform.position);
            UpdateLine();
        }
    }
    
    private void MoveComplete() {
        // On success the method returns with moving still true, so arrow and reset taps stay
        // ignored after the puzzle is solved.
        if (Vector3.Distance(pointer.transform.position, targetPosition) < 0.1f) {
            PuzzleComplete();
            return;
        }
        linePoints.Add(endPosition);
        UpdateLine();
        moving = false;
    }

    public void StartMonitor() {
        ResetPuzzle();
        CreateLine();
    }

    private void PuzzleComplete() {
        OnComplete();
        level.CloseupAction("SoapPuzzleSolved");
        soap.Enable(true);
    }

    public override void SkipPuzzle() {
        base.SkipPuzzle();
        // Every tap area is disabled before the delayed jump, so no move or reset can start during
        // the 0.5 seconds.
        EnableTapArea("leftArrow", false);
        EnableTapArea("rightArrow", false);
        EnableTapArea("downArrow", false);
        EnableTapArea("upArrow", false);
        EnableTapArea("resetButton", false);
        Invoke("FinishPuzzle", 0.5f);
    }

    private void FinishPuzzle() {
        // Jumps the pointer straight to the target without a tween or a new trail point.
        pointer.transform.position = targetPosition;
        PuzzleComplete();
    }
}
