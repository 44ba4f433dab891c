// Stand-in for the parts of XNA 3.1's content pipeline that the processor uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
  public static class VertexDeclarationExtensions
  {
    extension(VertexDeclaration)
    {
      // XNA 4.0 has one stream.
      public static int GetVertexStrideSize(VertexElement[] elements, int stream)
      {
        // Unlike XNA 3.1, which sizes only the elements of the given stream, this ignores stream
        // and sizes them all.
        return new VertexDeclaration(elements).VertexStride;
      }
    }
  }
}

namespace Microsoft.Xna.Framework.Content.Pipeline
{
  public class ContentProcessorAttribute : Attribute
  {
  }

  /// <summary>
  /// Empty here, whereas in XNA this class is abstract and carries the logger and build settings.
  /// </summary>
  public class ContentProcessorContext
  {
  }
}

namespace Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler
{
}

namespace Microsoft.Xna.Framework.Content.Pipeline.Graphics
{
  public class NodeContent
  {
    public List<NodeContent> Children = new();
  }

  public class MeshContent : NodeContent
  {
    // The items of a channel are Vector3[], Vector2[] or Color[], one a vertex.
    public List<(VertexElementUsage Usage, int UsageIndex, Array Items)> Channels = new();
    public List<int> Indices = new();
  }
}

namespace Microsoft.Xna.Framework.Content.Pipeline.Processors
{
  public class VertexBufferContent
  {
    public byte[] VertexData;
  }

  public class ModelMeshPartContent
  {
    public VertexElement[] Declaration;

    public VertexElement[] GetVertexDeclaration()
    {
      return Declaration;
    }
  }

  public class ModelMeshContent
  {
    public VertexBufferContent VertexBuffer;
    public List<int> IndexBuffer;
    public ModelMeshPartContent[] MeshParts;
    public object Tag;
  }

  public class ModelContent
  {
    public List<ModelMeshContent> Meshes = new();
  }

  public class ModelProcessor
  {
    public virtual ModelContent Process(NodeContent input, ContentProcessorContext context)
    {
      var model = new ModelContent();
      // Only the input and its direct children become meshes, whereas XNA's ModelProcessor walks
      // the whole node tree.
      foreach (var node in input.Children.Prepend(input))
      {
        if (node is not MeshContent mesh) continue;
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        var elements = new VertexElement[mesh.Channels.Count];
        for (var v = 0; v < mesh.Channels[0].Items.Length; v++)
          for (var c = 0; c < elements.Length; c++)
          {
            var offset = (int)stream.Position;
            var format = VertexElementFormat.Color;
            switch (mesh.Channels[c].Items.GetValue(v))
            {
              case Vector3 item:
                writer.Write(item.X);
                writer.Write(item.Y);
                writer.Write(item.Z);
                format = VertexElementFormat.Vector3;
                break;
              case Vector2 item:
                writer.Write(item.X);
                writer.Write(item.Y);
                format = VertexElementFormat.Vector2;
                break;
              case Color item:
                writer.Write(item.PackedValue);
                break;
            }
            // Offsets within a vertex come from the first one.
            if (v == 0) elements[c] = new VertexElement(offset, format, mesh.Channels[c].Usage, mesh.Channels[c].UsageIndex);
          }
        model.Meshes.Add(new ModelMeshContent
        {
          VertexBuffer = new VertexBufferContent { VertexData = stream.ToArray() },
          IndexBuffer = new List<int>(mesh.Indices),
          MeshParts = new[] { new ModelMeshPartContent { Declaration = elements } },
        });
      }
      return model;
    }
  }
}
