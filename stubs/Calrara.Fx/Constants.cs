// Stand-in for the Calrara Fx platform: the platform constants that the WCM client reads.
using Calrara.Fx.Models.EnterpriseProperties;
using Calrara.Fx.Models.Language;

namespace Calrara.Fx;

/// <summary>
/// Fixed identifiers of the platform. Each getter builds a new value, so callers may change what
/// they get back.
/// </summary>
public static class Constants
{
    public static class EnterpriseProperties
    {
        /// <summary>
        /// Properties every tenant has.
        /// </summary>
        public static class BuiltIn
        {
            public static EnterprisePropertyDefinition Tags
            {
                get
                {
                    return BuiltInDefinition(new Guid("25052aed-82cb-4e7c-8ecb-7d4d4ad6f351"), "tags", "Tags", EnterprisePropertyDataTypes.Tags.Id);
                }
            }

            public static EnterprisePropertyDefinition CreatedAt
            {
                get
                {
                    return BuiltInDefinition(new Guid("900d1fb1-ae2c-4757-90b0-15b0a9b84151"), "createdat", "Created at", EnterprisePropertyDataTypes.DateTime.Id);
                }
            }

            public static EnterprisePropertyDefinition CreatedBy
            {
                get
                {
                    return BuiltInDefinition(new Guid("04f79dfa-57f5-459b-a7fe-1270b878c881"), "createdby", "Created by", EnterprisePropertyDataTypes.Person.Id);
                }
            }

            private static EnterprisePropertyDefinition BuiltInDefinition(Guid id, string internalName, string title, Guid dataTypeId)
            {
                return new EnterprisePropertyDefinition()
                {
                    Id = id,
                    InternalName = internalName,
                    Title = new MultilingualString { { LanguageTag.English, title } },
                    BuiltIn = true,
                    EnterprisePropertyDataTypeId = dataTypeId
                };
            }
        }
    }

    /// <summary>
    /// Ids of the data types an enterprise property can have.
    /// </summary>
    public static class EnterprisePropertyDataTypes
    {
        public static class Text
        {
            public static Guid Id => new Guid("8d09540c-7547-4c8b-ad80-a61fdb2e8ad2");
        }

        public static class RichText
        {
            public static Guid Id => new Guid("db4f5d63-e6c8-44b6-a716-3d0ea0d8bd0b");
        }

        public static class Media
        {
            public static Guid Id => new Guid("49e37465-a858-4b43-81af-02dcf6182407");
        }

        public static class Person
        {
            public static Guid Id => new Guid("1c248a42-5c8b-4a20-a6b2-3b8533a5b10c");
        }

        public static class DateTime
        {
            public static Guid Id => new Guid("476280a5-1010-4653-92cb-ce132ea0d5ce");
        }

        public static class Data
        {
            public static Guid Id => new Guid("d0971250-a938-4170-8dd1-b9a3c21bdf71");
        }

        public static class EnterpriseKeywords
        {
            public static Guid Id => new Guid("abf57c98-9a65-48cb-a3b1-534e5240daec");
        }

        public static class Tags
        {
            public static Guid Id => new Guid("842f2e69-2f98-4b44-8a15-8e742c24d58e");
        }
    }
}
