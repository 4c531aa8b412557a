// Stand-in for the WCM web service: the in-memory state of variations and publishing settings.
using Calrara.WebContentManagement.Models.PublishingSetting;
using Calrara.WebContentManagement.Models.Variations;

namespace Calrara.WcmService;

public partial class Store
{
    public Dictionary<VariationId, Variation> Variations { get; } = new Dictionary<VariationId, Variation>();

    public Dictionary<int, PublishingSetting> PublishingSettings { get; } = new Dictionary<int, PublishingSetting>();

    public Variation GetVariation(VariationId id)
    {
        return id != null && Variations.TryGetValue(id, out var variation) ? variation : throw new RefusedException(404, $"Variation {id} does not exist.");
    }

    /// <summary>
    /// A new variation, outside any app and not default, written by the author (the caller when
    /// absent); refused without a url segment or with one another variation uses.
    /// </summary>
    public Variation AddVariation(VariationCreationRequest request, string caller)
    {
        var variation = new Variation()
        {
            Id = (VariationId)NextId(),
            DisplayNames = request.DisplayNames,
            UrlSegment = request.UrlSegment,
            TargetingFilterData = request.TargetingFilterData,
            Icon = request.Icon,
            Author = request.Author ?? caller
        };
        CheckUrlSegment(variation);
        return Variations[variation.Id] = variation;
    }

    /// <summary>
    /// Replaces the stored variation of that id, keeping its author; when it becomes its app's
    /// default, the app's other default is no longer one.
    /// </summary>
    public Variation UpdateVariation(Variation variation)
    {
        variation.Author = GetVariation(variation.Id).Author;
        CheckUrlSegment(variation);
        if (variation.IsDefault)
        {
            foreach (var other in Variations.Values.Where(v => v.AppInstanceId == variation.AppInstanceId))
            {
                other.IsDefault = false;
            }
        }
        return Variations[variation.Id] = variation;
    }

    /// <summary>
    /// Removes the variation; refused for an unknown or a default one.
    /// </summary>
    public Variation DeleteVariation(VariationId id)
    {
        var variation = GetVariation(id);
        if (variation.IsDefault)
        {
            throw new RefusedException(409, $"Variation {id} is the default of its app and cannot be deleted.");
        }
        Variations.Remove(id);
        return variation;
    }

    /// <summary>
    /// The variations of the app (every one for null), by id.
    /// </summary>
    public List<Variation> VariationsOf(Guid? appId) => Variations.Values.Where(v => appId == null || v.AppInstanceId == appId).OrderBy(v => (int)v.Id).ToList();

    private void CheckUrlSegment(Variation variation)
    {
        if (string.IsNullOrWhiteSpace(variation.UrlSegment))
        {
            throw new RefusedException(400, "A variation needs a url segment.");
        }
        if (Variations.Values.Any(v => !v.Id.Equals(variation.Id) && string.Equals(v.UrlSegment, variation.UrlSegment, StringComparison.OrdinalIgnoreCase)))
        {
            throw new RefusedException(409, $"The url segment '{variation.UrlSegment}' is already used by a variation.");
        }
    }

    public PublishingSetting GetPublishingSetting(int id)
    {
        return PublishingSettings.TryGetValue(id, out var setting) ? setting : throw new RefusedException(404, $"Publishing setting {id} does not exist.");
    }

    /// <summary>
    /// Stores the setting under its id, or under a new id when it has none (0); refused without a
    /// name or with one another setting uses.
    /// </summary>
    public PublishingSetting SavePublishingSetting(PublishingSetting setting)
    {
        if (string.IsNullOrWhiteSpace(setting.Name))
        {
            throw new RefusedException(400, "A publishing setting needs a name.");
        }
        if (PublishingSettings.Values.Any(s => s.Id != setting.Id && string.Equals(s.Name, setting.Name, StringComparison.OrdinalIgnoreCase)))
        {
            throw new RefusedException(409, $"The publishing setting name '{setting.Name}' is already used.");
        }
        setting.Id = setting.Id == 0 ? NextId() : setting.Id;
        return PublishingSettings[setting.Id] = setting;
    }
}
