/*
 * Runs the standard model processing, then decodes each mesh's raw vertex bytes back into
 * position, normal and first texture coordinate values. These are attached, together with the
 * mesh's indices, as a ModelVertexData tag. Decoding walks the vertex declaration element by
 * element for every vertex, reading from one stream that keeps advancing. Each read must therefore
 * use exactly the bytes its element takes up, and elements of other usages are skipped according
 * to their format.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using System.IO;
using GameUtils;

namespace VertexTaggedMeshProcessor
{
  [ContentProcessor]
  public class VertexTaggedMesh : ModelProcessor
  {
    public override ModelContent Process(NodeContent input, ContentProcessorContext context)
    {
      ModelContent model = base.Process(input, context);

      foreach (var mesh in model.Meshes)
      {
        MemoryStream stream = new MemoryStream(mesh.VertexBuffer.VertexData);
        BinaryReader binaryReader = new BinaryReader(stream);

        // The layout of the whole vertex buffer is taken from the first mesh part's declaration.
        var decl = mesh.MeshParts[0].GetVertexDeclaration();
        // The vertex count is the buffer length divided by the stride of stream 0. For example,
        // 960 bytes with a 32-byte position, normal and texture stride gives 30 vertices.
        int vertexCount = mesh.VertexBuffer.VertexData.Length / VertexDeclaration.GetVertexStrideSize(decl,0);
        VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[vertexCount];

        for (int i = 0; i < vertexCount; i++)
        {
          foreach (var element in decl)
            switch (element.VertexElementUsage)
            {
              case VertexElementUsage.Position:
                vertices[i].Position.X = binaryReader.ReadSingle();
                vertices[i].Position.Y = binaryReader.ReadSingle();
                vertices[i].Position.Z = binaryReader.ReadSingle();
                break;

              case VertexElementUsage.Normal:
                vertices[i].Normal.X = binaryReader.ReadSingle();
                vertices[i].Normal.Y = binaryReader.ReadSingle();
                vertices[i].Normal.Z = binaryReader.ReadSingle();
                break;

              case VertexElementUsage.TextureCoordinate:
                // Only texture coordinate set 0 fills the vertex; other sets jump to the default
                // case so their bytes are still consumed.
                if (element.UsageIndex != 0) goto default;
                vertices[i].TextureCoordinate.X = binaryReader.ReadSingle();
                vertices[i].TextureCoordinate.Y = binaryReader.ReadSingle();
                break;

              default:
                Console.WriteLine(element.VertexElementFormat);
                switch (element.VertexElementFormat)
                {
                  case VertexElementFormat.Color:
                    // A Color element takes four bytes, read as one UInt32 and discarded just to
                    // advance the stream.
                    binaryReader.ReadUInt32();
                    break;
                  case VertexElementFormat.Vector3:
                    binaryReader.ReadSingle();
                    binaryReader.ReadSingle();
                    binaryReader.ReadSingle();
                    break;
                  case VertexElementFormat.Vector2:
                    binaryReader.ReadSingle();
                    binaryReader.ReadSingle();
                    break;
                }
                break;
            }
        }

        // The indices are copied into a plain array so the tag holds them alongside the decoded
        // vertices.
        int[] indices = new int[mesh.IndexBuffer.Count];
        mesh.IndexBuffer.CopyTo(indices, 0);
        mesh.Tag = new ModelVertexData(vertices, indices);
      }
      return model;
    }
  }
}
