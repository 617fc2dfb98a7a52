// Namespaces that some files import; nothing they use lives in them.
namespace LibExtensions
{
}

namespace PriveLix
{
}
