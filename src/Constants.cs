/*
 * Gathers the fixed identifiers and definitions used by the web content management layer. These
 * cover service, app and resource-type GUIDs, role ids, query property names and topic prefixes,
 * along with the enterprise property set, categories and definitions for pages and communities.
 * The object-valued members are getters that build a new Guid, list or model on every read.
 * Callers therefore get independent instances they may change freely, but two reads never return
 * the same reference. Several GUIDs are written out more than once, as a Guid getter and as a
 * const string, so each such pair must be edited together. Const strings are copied into calling
 * assemblies at compile time, so changing one means rebuilding those callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calrara.Fx.Models.EnterpriseProperties;
using Calrara.Fx.Models.EnterpriseProperties.EnterprisePropertyItemSettings;
using Calrara.Fx.Models.EnterprisePropertyCategories;
using Calrara.Fx.Models.EnterprisePropertySets;
using Calrara.Fx.Models.Language;
using Calrara.Fx.Utilities;
using Calrara.Fx.Queries;

namespace Calrara.WebContentManagement.Fx
{
    public class Constants
    {
        public static Guid FakeAppInstanceIdForWcmTenant
        {
            get
            {
                return Guid.Empty;
            }
        }

        public static class Extension
        {
            public static string IdAsString
            {
                get
                {
                    return "ff629048-1044-4cd5-b0d5-1e2f920f6374";
                }
            }
            /// <summary>
            /// Parsed from IdAsString on every read, so a malformed string there shows up as a
            /// FormatException at the first read of Id, not when the type loads. Edit only the
            /// string and the two stay in step.
            /// </summary>
            public static Guid Id
            {
                get
                {
                    return Guid.Parse(IdAsString);
                }
            }
        }

        public class WCMServices
        {
            public static class WebApp
            {
                /// <summary>
                /// The Pages and Apps property categories both take their CalraraServiceId from
                /// this value. Changing it moves both categories to another service.
                /// </summary>
                public static string IdAsString
                {
                    get
                    {
                        return "d60fa82a-129a-41a9-93ce-d784dcb217b0";
                    }
                }
                /// <summary>
                /// Same parse-on-read pattern as Extension.Id. The Pages and Apps categories read
                /// this Guid property, not IdAsString.
                /// </summary>
                public static Guid Id
                {
                    get
                    {
                        return Guid.Parse(IdAsString);
                    }
                }
            }
            /// <summary>
            /// Follows the same string plus parsed Guid pair as WebApp.
            /// </summary>
            public static class Worker
            {
                public static string IdAsString
                {
                    get
                    {
                        return "c038bb05-41f2-45e5-a302-0748e25a415d";
                    }
                }
                public static Guid Id
                {
                    get
                    {
                        return Guid.Parse(IdAsString);
                    }
                }
            }

            /// <summary>
            /// Unlike the services above, these app classes keep no string form of their ids. Each
            /// Guid is built with new Guid(string) on every read.
            /// </summary>
            public static class PublishingApp
            {
                public static Guid Id { get { return new Guid("1C232F66-8BBB-4CDE-99B1-583447F81274"); } }

                public static class ResourceTypeIds
                {
                    public static Guid CalraraPublishingApp { get { return new Guid("defde0b6-d01b-4755-ab50-582773d9aad2"); } }
                    public static Guid SharePointCommunicationSite { get { return new Guid("572635f2-85fa-4d6a-9a33-44b81ff89760"); } }
                }


                /// <summary>
                /// Holds the same text, "PublishingAppId", as
                /// Queries.PagePropertyNames.PublishingAppId. The two are separate constants, so
                /// renaming one does not rename the other.
                /// </summary>
                public static class RouteProperties
                {
                    public const string PublishingAppId = "PublishingAppId";
                }
            }
            public static class CommunityApp
            {
                public static Guid Id { get { return new Guid("3b0e3cd4-911e-49cf-a401-b6c904526b85"); } }

                public static class ResourceTypeIds
                {
                    public static Guid CalraraCommunityApp { get { return new Guid("92da36f4-8b3b-45e4-8f39-47b9549e5257"); } }
                    public static Guid YammerCommunity { get { return new Guid("5a0f879d-0597-4079-888a-774f003602e1"); } }
                }

            }
        }
        public static class LocalizationMessages
        {
            /// <summary>
            /// Being static readonly, this is resolved once, when LocalizationMessages is first
            /// initialized. The text then stays fixed for the process instead of being looked up on
            /// each use.
            /// </summary>
            public static readonly string UserCannotBeFound = CommonUtils.GetLocalizedText("WCM.Core.Messages.UserCannotBeFound");
        }
        public class Queries
        {
            /// <summary>
            /// Key strings for page properties in queries. CreatedAt and CreatedBy are internal, so
            /// only this assembly can reference them, while the rest are public.
            /// </summary>
            public class PagePropertyNames
            {
                internal const string CreatedAt = "PCreatedAt";
                internal const string CreatedBy = "PCreatedBy";
                public const string PageCollectionId = "PageCollectionId";
                public const string PublishingAppId = "PublishingAppId";
                public const string PNavigationDepthLevel = "PNavigationDepthLevel";
                public const string PNavigationStartNode = "PNavigationStartNode";
                public const string PId = "PId";
                public const string PChannelId = "PChannelId";
                public const string PDefaultChannelId = "PDefaultChannelId";
                public const string PBusinessProfileId = "PBusinessProfileId";
                public const string PUrlSegment = "PUrlSegment";
            }

            internal class SpecialPropertyNames
            {
                internal static IList<string> Items
                {
                    get
                    {
                        // Returns a new eight-entry list on each read. It holds seven of the
                        // PagePropertyNames constants plus nameof(ConditionExpressionFilter),
                        // which the compiler turns into the simple type name
                        // "ConditionExpressionFilter". PId, PDefaultChannelId, CreatedAt and
                        // CreatedBy are not included. Because the list is rebuilt every time, a
                        // caller that adds to it changes only its own copy.
                        return new List<string>() { PagePropertyNames.PageCollectionId, PagePropertyNames.PublishingAppId, PagePropertyNames.PNavigationStartNode, PagePropertyNames.PNavigationDepthLevel, PagePropertyNames.PChannelId,PagePropertyNames.PBusinessProfileId, PagePropertyNames.PUrlSegment, nameof(ConditionExpressionFilter) };
                    }
                }
            }
        }
        public static class FeatureIds
        {
            /// <summary>
            /// A public static field that is neither const nor readonly. Any code with access can
            /// assign it, and every later reader then sees the new value. The Guid itself is built
            /// once, at type initialization.
            /// </summary>
            public static Guid CommunityFeatureId = new Guid("c6d779e8-58ef-4f5d-9fe4-dbdd311bf9c9");
        }

        public static class PropertySets
        {
            /// <summary>
            /// Builds a new Community property set on each read. The person item refers by Id to
            /// the Moderators definition and is marked required and multi-valued. The tags item
            /// points at the framework's built-in Tags property, not at PromotedTags.
            /// </summary>
            public static EnterprisePropertySet Community
            {
                get
                {
                    return new EnterprisePropertySet()
                    {
                        Id = new Guid("d9915ce3-e929-4ef6-bae5-043259a25234"),
                        Title = new MultilingualString {
                            { LanguageTag.English, "Community"},
                        },
                        Settings = new EnterprisePropertySetSettings()
                        {
                            Items = new List<EnterprisePropertyItemSettings>(){
                              new EnterprisePropertyPersonItemSettings()
                              {
                                  // Same GUID as PublishingEnterpriseProperties.Moderators.Id and
                                  // EnterprisePropertyId.ModeratorsEnterpriseProperty. The three
                                  // literals are independent, so changing one leaves the others on
                                  // the old value.
                                  Id = new Guid("e881af8c-ab30-4e6d-9eac-17632e76524f"),
                                  Required = true,
                                  AllowMultipleValues = true,
                              },
                              new EnterprisePropertyTagsItemSettings()
                              {
                                  Id = Calrara.Fx.Constants.EnterpriseProperties.BuiltIn.Tags.Id,
                                  AllowMultipleValues = true,
                                  Description = new MultilingualString {
                                      { LanguageTag.English, "Add promoted tags for this community" }
                                  },
                              },
                            }
                        }
                    };
                }
            }

            public static class PropertySetId
            {
                /// <summary>
                /// String copy of the Id set in PropertySets.Community, not derived from it, so
                /// both literals must change together. Being const, it can be used where C# demands
                /// a constant, such as attribute arguments or switch cases, which the Guid getter
                /// cannot.
                /// </summary>
                public const string Community = "d9915ce3-e929-4ef6-bae5-043259a25234";
            }

        }

        public static class PublishingEnterpriseProperties
        {
            /// <summary>
            /// AdditionalProperties and AdditionalQueryableProperties differ only by RelatedLinks,
            /// which appears in this list alone. Each read builds the list and every definition in
            /// it anew.
            /// </summary>
            public static IList<EnterprisePropertyDefinition> AdditionalProperties
            {
                get
                {
                    return new List<EnterprisePropertyDefinition>() { PageContact,ArticleDate, RelatedLinks, Keywords, ReviewDate };
                }
            }

            public static IList<EnterprisePropertyDefinition> AdditionalQueryableProperties
            {
                get
                {
                    return new List<EnterprisePropertyDefinition>() { PageContact,ArticleDate, Keywords, ReviewDate };
                }
            }

            public static IList<EnterprisePropertyDefinition> BuiltInProperties
            {
                get
                {
                    return new List<EnterprisePropertyDefinition>() { PageImage, PageSummary, PageContent,ScheduledStartDate };
                }
            }

            /// <summary>
            /// This is BuiltInProperties without PageContent, with the remaining three entries kept
            /// in the same order.
            /// </summary>
            public static IList<EnterprisePropertyDefinition> BuiltInQueryableProperties
            {
                get
                {
                    return new List<EnterprisePropertyDefinition>() { PageImage, PageSummary, ScheduledStartDate };
                }
            }
            public static IList<EnterprisePropertyDefinition> CommunityProperties
            {
                get
                {
                    // Mixes definitions from this class with the framework's built-in Tags and
                    // CreatedAt. Those two are referenced through the fully qualified
                    // Calrara.Fx.Constants, because an unqualified Constants here resolves to the
                    // enclosing class.
                    return new List<EnterprisePropertyDefinition>() { PageContact, PageContent, PageImage, PageSummary, DocumentData, Moderators, Calrara.Fx.Constants.EnterpriseProperties.BuiltIn.Tags, Calrara.Fx.Constants.EnterpriseProperties.BuiltIn.CreatedAt };
                }
            }
            public static IList<EnterprisePropertyDefinition> CommunityQueryableProperties
            {
                get
                {
                    // CommunityProperties without DocumentData, Moderators and CreatedAt. The
                    // other five entries keep their relative order: PageContact, PageContent,
                    // PageImage, PageSummary, Tags.
                    return new List<EnterprisePropertyDefinition>() { PageContact, PageContent, PageImage, PageSummary, Calrara.Fx.Constants.EnterpriseProperties.BuiltIn.Tags };
                }
            }
            /// <summary>
            /// Every definition below gets its category id by reading PagePropertyCategory.Id. That
            /// read builds this whole category, titles included, and keeps only the Id. The
            /// category belongs to the WebApp service, and its Order is 20, against 0 for Apps.
            /// </summary>
            public static EnterprisePropertyCategory PagePropertyCategory
            {
                get
                {
                    // Titles are literal text for eight language tags, not $Localize tokens. The
                    // two Portuguese entries carry the same text as English.
                    return new EnterprisePropertyCategory()
                    {
                        Id = new Guid("1afc85d6-e5b4-457e-9476-3c5373571795"),
                        BuiltIn = false,
                        Order = 20,
                        Title = new MultilingualString {
                           { LanguageTag.English, "Pages"  },
                           { LanguageTag.Sweden, "Sidor" },
                           { LanguageTag.Polish, "Strony"  },
                           { LanguageTag.Danish, "Sider" },
                           { LanguageTag.German, "Seiten" },
                           { LanguageTag.PortugueseBrazil, "Pages" },
                           { LanguageTag.PortuguesePortugal, "Pages" },
                           { LanguageTag.DutchNetherlands, "Pagina's" },

                        },
                        CalraraServiceId= Constants.WCMServices.WebApp.Id
                    };
                }
            }
            /// <summary>
            /// Search-exposed definitions set SPSearchable and name a managed property made of the
            /// internal name plus a suffix tied to the data type. The suffix is OWSMTXT for this
            /// media property and the text summary, OWSUSER for the person contact, and OWSDATE for
            /// the dates. For example, owcmarticledate becomes owcmarticledateOWSDATE. Titles are
            /// $Localize tokens stored only under the English tag.
            /// </summary>
            public static EnterprisePropertyDefinition PageImage
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("d4ae5c38-d420-4793-a763-04caabf9f332"),
                        InternalName = "owcmpageimage",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmpageimage;"  }
                        },
                        BuiltIn = false,
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.Media.Id,
                        SPSearchable = true,
                        ManagedPropertySettings = new ManagedPropertySettings() { ManagedProperty = "owcmpageimageOWSMTXT", Retrievable = true, Queryable = true },
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id

                    };
                }
            }
            public static EnterprisePropertyDefinition PageSummary
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("f92572b1-9692-4280-b785-7a01c59830ed"),
                        InternalName = "owcmpagesummary",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmpagesummary;"  }
                        },
                        BuiltIn = false,
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.Text.Id,
                        SPSearchable = true,
                        ManagedPropertySettings = new ManagedPropertySettings() { ManagedProperty = "owcmpagesummaryOWSMTXT", Retrievable = true, Queryable = true },
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id
                    };
                }
            }
            /// <summary>
            /// BuiltIn is not assigned here, unlike PageImage and PageSummary, so it keeps the
            /// type's default value.
            /// </summary>
            public static EnterprisePropertyDefinition PageContact
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("a5902be3-36c4-468b-85a4-3a03e6e4e40d"),
                        InternalName = "owcmpagecontact",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmpagecontact;"  }
                        },
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.Person.Id,
                        SPSearchable = true,
                        ManagedPropertySettings = new ManagedPropertySettings() { ManagedProperty = "owcmpagecontactOWSUSER", Retrievable = true, Queryable = true },
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id
                    };
                }
            }
            /// <summary>
            /// PageContent sets neither SPSearchable nor managed property settings, unlike the
            /// definitions above it. It still appears in CommunityQueryableProperties.
            /// </summary>
            public static EnterprisePropertyDefinition PageContent
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("fdc7652d-c3a2-4c06-bbec-6bac23b24a45"),
                        InternalName = "owcmpagecontent",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmpagecontent;"  }
                        },
                        BuiltIn = false,
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.RichText.Id,
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id
                    };
                }
            }
            /// <summary>
            /// Same DateTime type, OWSDATE suffix and retrievable, queryable settings as
            /// ScheduledStartDate, but BuiltIn is left unassigned.
            /// </summary>
            public static EnterprisePropertyDefinition ArticleDate
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("9f158bbb-62e8-48db-b195-91f17b0ff844"),
                        InternalName = "owcmarticledate",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmarticledate;"  }
                        },
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.DateTime.Id,
                        SPSearchable = true,
                        ManagedPropertySettings = new ManagedPropertySettings() { ManagedProperty = "owcmarticledateOWSDATE", Retrievable = true, Queryable = true },
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id

                    };
                }
            }

            /// <summary>
            /// ScheduledStartDate and ReviewDate are the only definitions in this class that set
            /// BuiltIn to true. ReviewDate, unlike this one, carries no search settings.
            /// </summary>
            public static EnterprisePropertyDefinition ScheduledStartDate
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("1d5a4c79-8a8c-4e6a-b6a4-9ed1856c4360"),
                        InternalName = "owcmscheduledstartdate",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmscheduledstartdate;"  }
                        },
                        BuiltIn = true,
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.DateTime.Id,
                        SPSearchable = true,
                        ManagedPropertySettings = new ManagedPropertySettings() { ManagedProperty = "owcmscheduledstartdateOWSDATE", Retrievable = true, Queryable = true },
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id

                    };
                }
            }
            public static EnterprisePropertyDefinition ReviewDate
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("d50d123b-9e19-44b1-a634-a6bc78eebd25"),
                        InternalName = "owcmreviewdate",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmreviewdate;"  }
                        },
                        BuiltIn = true,
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.DateTime.Id,
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id

                    };
                }
            }
            /// <summary>
            /// RelatedLinks and DocumentData both use the Data type and set no search settings.
            /// </summary>
            public static EnterprisePropertyDefinition RelatedLinks
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("2b373ffd-f40e-4743-b63d-d4ea07936005"),
                        InternalName = "owcmrelatedlinks",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmrelatedlinks;"  }
                        },
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.Data.Id,
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id
                    };
                }
            }
            /// <summary>
            /// Uses the EnterpriseKeywords data type, which is distinct from the Tags type used by
            /// PromotedTags.
            /// </summary>
            public static EnterprisePropertyDefinition Keywords
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("d4591f8f-b49b-424e-a676-c30b55bc46f6"),
                        InternalName = "owcmkeywords",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmkeywords;"  }
                        },
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.EnterpriseKeywords.Id,
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id
                    };
                }
            }
            public static EnterprisePropertyDefinition DocumentData
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("bf4040a0-4425-44de-b34c-772baef93aa4"),
                        InternalName = "owcmdocumentdata",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmdocumentdata;"  }
                        },
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.Data.Id,
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id
                    };
                }
            }
            /// <summary>
            /// Person-typed like PageContact, but with no SPSearchable flag or managed property. A
            /// trailing comma follows the last initializer, which C# allows.
            /// </summary>
            public static EnterprisePropertyDefinition Moderators
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("e881af8c-ab30-4e6d-9eac-17632e76524f"),
                        InternalName = "owcmmoderators",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmmoderators;"  }
                        },
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.Person.Id,
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id,
                    };
                }
            }
            /// <summary>
            /// Its Id is repeated as EnterprisePropertyId.PromotedTagsEnterpriseProperty. Like the
            /// other definitions, it is filed under the Pages category.
            /// </summary>
            public static EnterprisePropertyDefinition PromotedTags
            {
                get
                {
                    return new EnterprisePropertyDefinition()
                    {
                        Id = new Guid("e61efdee-41b0-4b19-b0d1-4a2577f10a09"),
                        InternalName = "owcmpromotedtags",
                        Title = new MultilingualString {
                           { LanguageTag.English, "$Localize:OWCM.Ux.PublishingEnterpriseProperties.Owcmpromotedtags;"  }
                        },
                        EnterprisePropertyDataTypeId = Calrara.Fx.Constants.EnterprisePropertyDataTypes.Tags.Id,
                        EnterprisePropertyCategoryId = PagePropertyCategory.Id,
                    };
                }
            }

            /// <summary>
            /// A second category on the WebApp service, with Order 0, BuiltIn false and a single
            /// English literal title.
            /// </summary>
            public static EnterprisePropertyCategory Apps
            {
                get
                {
                    return new EnterprisePropertyCategory()
                    {
                        Id = new Guid("018bb60a-2181-4160-aa96-ff7462025e00"),
                        Title = new MultilingualString {
                           { LanguageTag.English, "Apps"  }
                        },
                        CalraraServiceId = Constants.WCMServices.WebApp.Id,
                        BuiltIn = false,
                        Order = 0
                    };
                }
            }


            /// <summary>
            /// Const string forms of the Moderators and PromotedTags ids. They are separate
            /// literals and do not follow edits made to those getters.
            /// </summary>
            public static class EnterprisePropertyId
            {
                public const string ModeratorsEnterpriseProperty = "e881af8c-ab30-4e6d-9eac-17632e76524f";
                public const string PromotedTagsEnterpriseProperty = "e61efdee-41b0-4b19-b0d1-4a2577f10a09";

            }

            public static class PropertyCategoryId
            {
                /// <summary>
                /// Same text as the Id set in PagePropertyCategory, kept as a const for
                /// compile-time use.
                /// </summary>
                public const string PagePropertyCategory = "1afc85d6-e5b4-457e-9476-3c5373571795";
            }

        }

        public static class Security
        {
            /// <summary>
            /// Role ids are kept as lowercase GUID strings, not Guid values. Plain string equality
            /// in C# is ordinal and case-sensitive, so comparing an uppercase form of the same GUID
            /// with == does not match. Parse both sides to Guid when the case may differ.
            /// </summary>
            public static class Roles
            {
                public const string Editor = "4e76e9ec-ecbc-48cc-bd50-68d573d795b1";
                public const string Author = "88ddd69c-ed71-4188-8e62-39b2f91bc4bc";
                public const string Reader = "dbe5b504-9827-4b47-afa6-f626b728f2ca";

                public const string PageCollectionAdmin = "88ad24e8-363d-4c9c-ab21-4eb172459da6";
                public const string WCMAdmin = "8e8c01d4-7d3a-41bc-8c6f-a73773b57ae9";
                public const string WCMChannelAdmin = "5c9df4ab-f6b4-432b-bfb8-65ef20bc0198";
                public const string WCMChannelPublisher = "08a55ae6-75c3-4dff-afc3-be78745fdcc9";
                public const string ChannelAdministratorListReader = "fb739a2e-b0e8-4c3e-825a-c5b21768bc67";
                public const string DigitalSignageReader = "e5dd5245-2efe-4c2c-a734-3252554f8f99";
                public const string Approver = "054b42f0-2d34-4ce0-b9ce-e14e9fd878c1";
            }
        }

        /// <summary>
        /// Both prefixes end in a hyphen. "pagecollection-" does not start with "page-", because
        /// its fifth character is 'c' rather than '-', so a StartsWith test with Page never matches
        /// a PageCollection prefix.
        /// </summary>
        public static class TopicPrefixes
        {
            public const string Page = "page-";
            public const string PageCollection = "pagecollection-";
        }
    }
}
