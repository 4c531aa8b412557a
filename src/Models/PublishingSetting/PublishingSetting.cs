/*
 * A named setting whose value is kept as raw JSON text, with an integer id.
 */
namespace Calrara.WebContentManagement.Models.PublishingSetting;

public class PublishingSetting
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string JsonValue { get; set; }
}
