using LitJson;

namespace MMO.DbProxy
{
}
