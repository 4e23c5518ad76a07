/*
 * Chooses decoration prefabs for positions along a horizontal strip, measured as an x offset from
 * this object. ChooseDecoration draws candidates from _decorationPicker and filters them by
 * raycasts against the level geometry and by a per-prefab minimum spacing read from
 * _lastPlacementPosition. Both fields must be set before ChooseDecoration runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDecorator : MonoBehaviour
{
    [SerializeField]
    private Decoration[] _decorationPrefabs;
    [SerializeField]
    private float _defaultStepSize = 1;
    [SerializeField]
    private float _length = 50;
    [SerializeField]
    private float _depthRange = 0.1f;
    [SerializeField]
    private bool _followGround = true;
    [SerializeField]
    private Vector3 _offset = Vector3.zero;
    [SerializeField]
    private float _minGap;
    [SerializeField]
    private float _maxGap;
    [SerializeField]
    private bool _avoidBackgroundBlockers;
    [SerializeField]
    private bool _avoidBlockingGapsAndSpikes;

    // Factors that influence areas of uniform decoration distancing
    [SerializeField]
    private float _clumpMinSize;
    [SerializeField]
    private float _clumpMaxSize;
    [SerializeField]
    private float _clumpMinSpacing;
    [SerializeField]
    private float _clumpMaxSpacing;

    // total amount in unity units to overlap boundary of instantiated level statics
    [SerializeField]
    private float _overlap;

    private RandomPicker<Decoration> _decorationPicker;
    /// <summary>
    /// Holds the last x where each prefab was placed. A prefab with no entry passes the spacing
    /// test at once.
    /// </summary>
    private Dictionary<Decoration, float> _lastPlacementPosition;

    private int probeLayerMask
    {
        get
        {
            return (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Spikes"));
        }
    }

    private Decoration ChooseDecoration(float x)
    {
        // Each rejected draw uses up one of ten attempts. When all are used, the method returns
        // null, so callers must handle null.
        int maxAttempts = 10;

        while (maxAttempts > 0)
        {
            --maxAttempts;

            Decoration prefab = _decorationPicker.Pick();
            // A null pick ends the search at once instead of drawing again.
            if (prefab == null)
                return null;

            if (_avoidBackgroundBlockers && prefab.backgroundBlocker)
            {
                GameController game = FindObjectOfType(typeof(GameController)) as GameController;
                if (game != null)
                {
                    // The ray starts above the prefab's midpoint, 100 units up, at the far rail's
                    // depth.
                    Vector3 rayOrigin = transform.position + Vector3.right * (x + prefab.transformedWidth * 0.5f) + Vector3.up * 100.0f;
                    rayOrigin.z = game.farRailDepth;

                    bool hit = false;

                    // Nine rays are cast at half-width steps, covering the midpoint plus or minus
                    // two prefab widths. For a width of 2 the offsets run from -4 to 4 in steps of
                    // 1. Any ground hit rejects the prefab.
                    for (int i = -4; i <= 4; i++)
                    {
                        if (Physics.Raycast(rayOrigin + Vector3.right * prefab.transformedWidth * i * 0.5f, Vector3.down, float.PositiveInfinity, (1 << LayerMask.NameToLayer("Ground"))))
                        {
                            hit = true;
                            break;
                        }
                    }

                    if (hit)
                        continue;
                }
            }

            if (_avoidBlockingGapsAndSpikes)
            {
                GameController game = FindObjectOfType(typeof(GameController)) as GameController;
                if (game != null)
                {
                    Vector3 rayOrigin = transform.position + Vector3.right * x + Vector3.up * 100.0f;
                    rayOrigin.z = game.nearRailDepth;
                    bool hit = false;
                    int layerMask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Spikes"));
                    int step = 10;

                    // Eleven rays span x to x plus the prefab's width in tenths. Because Raycast
                    // reports only the nearest collider, spikes reject the prefab only when they
                    // are the first thing hit.
                    for (int i = 0; i <= step; i++)
                    {
                        RaycastHit h;
                        if (Physics.Raycast(rayOrigin + Vector3.right * prefab.transformedWidth * (i / (float)step), Vector3.down, out h, float.PositiveInfinity, layerMask))
                        {
                            if (h.collider.gameObject.layer == LayerMask.NameToLayer("Spikes"))
                            {
                                hit = true;
                                break;
                            }
                        }
                        else
                        {
                            // didn't hit any ground?  that's a gap
                            hit = true;
                            break;
                        }
                    }

                    if (hit)
                        continue;
                }
            }

            if (_lastPlacementPosition.ContainsKey(prefab))
            {
                // With a minSpacing of 3 and a last placement at 10, x = 12 gives a distance of 2,
                // so the prefab is drawn again.
                float dist = x - _lastPlacementPosition[prefab];
                if (dist >= prefab.minSpacing)
                    return prefab;
            }
            else
            {
                return prefab;
            }
        }

        return null;
    }

    public void SpawnDecorations()
    {

    }
}
