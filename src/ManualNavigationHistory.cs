/*
 * Back and forward history of manual entry ids, kept in a singleton. _currentNavigationPoint is
 * the index of the current entry and is -1 only before the first add. Adding an entry while
 * stepped back discards every entry ahead of the pointer. The previous and next calls move the
 * pointer and return the id there, or "na" when no move is possible.
 */
using System.Collections.Generic;
using UnityEngine;
using FenteTor.UI; //S2D UI

public class ManualNavigationHistory : NonSpawnSingletonGO<ManualNavigationHistory>
{
    private List<string> _historyEntryIndexes = new List<string>();
    int _currentNavigationPoint = -1;

    public void AddEntryToHistory(string entryIndexToAdd)
    {
        // Adding the entry that is already current is ignored, so opening the same page again adds
        // no duplicate.
        if (_historyEntryIndexes.Count > 0 && _currentNavigationPoint != -1)
        {
            if (entryIndexToAdd == _historyEntryIndexes[_currentNavigationPoint])
            {
                return;
            }
        }

        if (_currentNavigationPoint == -1)
        {
            _historyEntryIndexes.Add(entryIndexToAdd);
        }
        else if (_currentNavigationPoint == _historyEntryIndexes.Count -1)
        {
            _historyEntryIndexes.Add(entryIndexToAdd);
        }
        else
        {
            // Example: history [A, B, C, D] with the pointer at 1 (B); adding E removes D and then
            // C, giving [A, B, E] with the pointer at 2.
            for (int i = _historyEntryIndexes.Count - 1; i > _currentNavigationPoint; i--)
            {
                _historyEntryIndexes.RemoveAt(i);
            }

            _historyEntryIndexes.Add(entryIndexToAdd);
        }

        // The pointer always ends on the entry just added.
        _currentNavigationPoint = _historyEntryIndexes.Count - 1;

    }
   

    public bool IsPreviousAvailable
    {
        get
        {            
            return _historyEntryIndexes.Count > 0 && _currentNavigationPoint > 0;
        }
    }
    public bool IsNextAvailable
    {
        get
        {            
            return _historyEntryIndexes.Count > 0 && _currentNavigationPoint < _historyEntryIndexes.Count - 1;
        }
    }


    public string GetPreviousEntryIndex()
    {
        // "na" is returned and the pointer stays where it is when there is nothing to go back to.
        if (!IsPreviousAvailable) return "na";

        _currentNavigationPoint--;
        return _historyEntryIndexes[_currentNavigationPoint];
    }


    public string GetNextEntryIndex()
    {
        // "na" is returned and the pointer stays where it is at the newest entry.
        if (!IsNextAvailable) return "na";

        _currentNavigationPoint++;
        return _historyEntryIndexes[_currentNavigationPoint];
    }
}
