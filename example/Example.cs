#:project ../src/VertexTaggedMeshProcessor.csproj
// Does the content pipeline's part: hands a mesh to the processor and prints what it leaves in the Tag.
using GameUtils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using VertexTaggedMeshProcessor;

var mesh = new MeshContent { Indices = { 0, 1, 2 } };
mesh.Channels.Add((VertexElementUsage.Position, 0, new[] { Vector3.Zero, Vector3.UnitX, Vector3.UnitY }));
mesh.Channels.Add((VertexElementUsage.Normal, 0, new[] { Vector3.UnitZ, Vector3.UnitZ, Vector3.UnitZ }));
mesh.Channels.Add((VertexElementUsage.TextureCoordinate, 0, new[] { Vector2.Zero, Vector2.UnitX, Vector2.UnitY }));

var data = (ModelVertexData)new VertexTaggedMesh().Process(mesh, new ContentProcessorContext()).Meshes[0].Tag;
foreach (var vertex in data.Vertices)
  Console.WriteLine($"{vertex.Position} {vertex.Normal} {vertex.TextureCoordinate}");
Console.WriteLine(string.Join(" ", data.Indices));
