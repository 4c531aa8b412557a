/*
 * Enumerations of activity action kinds and of flat or hierarchical child structures, each with an
 * explicit number.
 */
namespace Calrara.WebContentManagement.Models.CalraraWCMEnums;

public enum ActivityActionTypes
{
    View = 0,
    Comment = 1,
    Like = 2,
    Reaction = 3
}

public enum ChildStructureType
{
    Flat = 0,
    Hierarchical = 1
}
