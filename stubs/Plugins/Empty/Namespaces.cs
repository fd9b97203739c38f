// Stand-in for namespaces the scripts import but use nothing from (advertisements, Play Games utilities, JSON, tessellation, serialization, stores, RVP).
namespace UnityEngine.Advertisements { }
namespace GooglePlayGames.OurUtils { }
namespace Boomlagoon.JSON { }
namespace LibTessDotNet { }
namespace Serialization { }
namespace Stores { }
namespace RVP { }
