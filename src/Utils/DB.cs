// The namespace that "using Utils.DB;" names; none of its members is called here.
namespace Utils.DB {
}
