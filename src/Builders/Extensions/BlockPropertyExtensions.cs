/*
 * Adds string-content overloads for block properties on both builder kinds. Each passes the
 * string, implicitly converted by Newtonsoft to a JToken string value, to WithBlockProperty and
 * returns the same builder for chaining.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Calrara.WebContentManagement.Fx.Builders.Extensions
{
    public static class BlockPropertyExtensions
    {
        public static IFluentPageCollectionRootBuilder WithContentBlockProperty(this IFluentPageCollectionRootBuilder builder, Guid blockId, string content)
        {
            builder.WithBlockProperty(blockId, content);
            return builder;
        }
        public static IFluentPageTypeOptionsBuilder WithContentBlockProperty(this IFluentPageTypeOptionsBuilder builder, Guid blockId, string content)
        {
            builder.WithBlockProperty(blockId, content);
            return builder;
        }
    }
}
