/*
 * Describes a machine for display. Each getter returns the localized text for its label through
 * Localization.instance when a label is set, and otherwise returns the raw field.
 */
using UnityEngine;

[System.Serializable]
public class MachineInfo
{
    public string displayName;
    public string localizedDisplayNameLabel;
    public int machineValue;
    public string description;
    public string localizedDescriptionLabel;
    public string resourcePath;

    public virtual string GetDisplayName()
    {
        return string.IsNullOrEmpty(localizedDisplayNameLabel) ? displayName : Localization.instance.Get(localizedDisplayNameLabel);
    }

    public virtual string GetDescription()
    {
        return string.IsNullOrEmpty(localizedDescriptionLabel) ? description : Localization.instance.Get(localizedDescriptionLabel);
    }
}
