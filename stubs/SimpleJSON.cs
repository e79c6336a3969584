// Stand-in for SimpleJSON (Bunny83's JSON parser): Common.cs imports the namespace but uses
// nothing of it, so only the namespace is declared.
namespace SimpleJSON { }
