/*
 * Holds a named group of TMProAutoSizeElement objects to track together, starting with the element
 * passed to the constructor.
 */
using System.Collections.Generic;

public class FontAutoSizeGroup {

    public FontAutoSizeGroup(string _groupName, TMProAutoSizeElement _firstElement)
    {
        groupName = _groupName;
        elementsToTrack = new List<TMProAutoSizeElement>();
        elementsToTrack.Add(_firstElement);
    }

    public string groupName { get; set; }
    public List<TMProAutoSizeElement> elementsToTrack { get; set; }
}
