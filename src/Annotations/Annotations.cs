using System;

namespace TorvoTo.JallaFen.App.Annotations 
{
  public enum AssertionConditionType {
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3
  }

  [Flags]
  public enum ImplicitUseKindFlags {
    /// <summary>
    /// Default is Access | Assign | InstantiatedWithFixedConstructorSignature, value 7. It may be
    /// declared before those members because enum members can refer to later ones.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    /// <summary>Only entity marked with attribute considered used</summary>
    Access = 1,
    /// <summary>Indicates implicit assignment to a member</summary>
    Assign = 2,
    /// <summary>Indicates implicit instantiation of a type with fixed constructor signature. That means any unused constructor parameters won't be reported as such.</summary>
    InstantiatedWithFixedConstructorSignature = 4,
    /// <summary>Indicates implicit instantiation of a type</summary>
    InstantiatedNoFixedConstructorSignature = 8
  }

  [Flags]
  public enum ImplicitUseTargetFlags {
    /// <summary>
    /// Default is only Itself (1). Use WithMembers (3) to cover members as well.
    /// </summary>
    Default = Itself,
    Itself = 1,
    /// <summary>Members of entity marked with attribute are considered used</summary>
    Members = 2,
    /// <summary> Inherited entities are considered used </summary>
    WithInheritors = 4,
    /// <summary>Entity marked with attribute and all its members considered used</summary>
    WithMembers = Itself | Members
  }

    /// <summary>
    /// UpdatedContent contains the ModifyExistingContent bit, so a test for ModifyExistingContent
    /// is also true for UpdatedContent.
    /// </summary>
    [Flags]
  public enum CollectionAccessType {
    /// <summary>
    /// Indicates that there is no information about method or property affects collection content.
    /// </summary>
    None = 0,
    /// <summary>
    /// Indicates that method or property only reads the content of annotated collection.
    /// </summary>
    Read = 0x1,
    /// <summary>
    /// Indicates that method or property updates (i.e. adds or removes elements from) the
    /// content of annotated collection.
    /// </summary>
    ModifyExistingContent = 0x2,
    /// <summary>
    /// Indicates that method or property updates the content of annotated collection and
    /// overwrites this collection with a new one.
    /// </summary>
    UpdatedContent = ModifyExistingContent | 0x4,
  }

  public enum InjectedLanguage {
    CSS = 0,
    HTML = 1,
    JAVASCRIPT = 2,
    JSON = 3,
    XML = 4
  }
}
