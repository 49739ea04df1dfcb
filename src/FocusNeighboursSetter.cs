/*
 * At Start, makes _target the neighbour of _origin in _direction and switches _origin to custom
 * neighbours; nothing happens unless both references are set.
 */
using FenteTor.UI;
using UnityEngine;

public class FocusNeighboursSetter : MonoBehaviour
{
    [SerializeField] FocusableElement _origin = default;
    [SerializeField] InputHeading _direction = default;
    [SerializeField] FocusableElement _target = default;

    private void Start()
    {
        if (_origin != null && _target != null)
        {
            // Custom neighbours are switched on even when _direction matches none of the four
            // cases, and then no neighbour is assigned.
            _origin.UseCustomNeighbours = true;
            if (_direction == InputHeading.Up)
            {
                _origin.UpNeighbour = _target;
            }
            if (_direction == InputHeading.Down)
            {
                _origin.DownNeighbour = _target;
            }
            if (_direction == InputHeading.Left)
            {
                _origin.LeftNeighbour = _target;
            }
            if (_direction == InputHeading.Right)
            {
                _origin.RightNeighbour = _target;
            }
        }
    }
}
