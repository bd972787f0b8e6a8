using System.Collections;
using UnityEngine;

// horizontal width and vertical height relative to map grid size
public struct GridSize
{
    public int row;
    public int col;
    
    public GridSize(int _row, int _col)
    {
        row = _row;
        col = _col;
    }
}

/// <summary>
/// Base class for anything placed on the battle grid, with its cell and footprint size in cells.
/// </summary>
public class CombatObject : MonoBehaviour
{
    public CellCoordinates coordinates;
    Coroutine lerpRoutine;

    [Header("Tile object type")]
    public BlockType blockType;

    [Header("Object size on grid")]
    public int row = 1;
    public int col = 1;

    float time;
    Vector3 originPos;
    Vector3 targetPos;

    public GridSize GetGridSize()
    {
        GridSize result = new GridSize();
        result.row = row;
        result.col = col;
        return result;
    }

    /// <summary>
    /// speed is in lerp fraction per second. The default of 1.6 reaches the target in about 0.625
    /// seconds. Calling this again stops the earlier move and restarts from the current position.
    /// </summary>
    public void LerpToPosition(Vector3 _targetPos, float? _speed = 1.6f)
    {
        float speed = (float)_speed;
        if (lerpRoutine != null) StopCoroutine(lerpRoutine);
        time = 0f;
        originPos = transform.position;
        targetPos = _targetPos;
        lerpRoutine = StartCoroutine(LerpToPositionRoutine(speed));
    }

    IEnumerator LerpToPositionRoutine(float speed)
    {
        while(true)
        {
            transform.position = Vector3.Lerp(originPos, targetPos, time);

            if(time < 1f)
            {
                time += Time.deltaTime * speed;
            }
            else
            {
                time = 1f;
                // The coroutine stops itself one frame after snapping exactly to the target.
                StopCoroutine(lerpRoutine);
            }

            yield return null;
        }
    }
}
