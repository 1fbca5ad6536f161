/*
 * Moves a Cartesian position by a translation frame in base, tool or world axes, using a robot
 * that the constructor creates and loads with Mada data. Each Translate method builds the new pose
 * and, when frames are given, calls CorrectStatusAndTurn, which solves the pose through the robot.
 * The robot is shared state, and its tool and base stay set after each call. Failures become a
 * PositionTransformationException when the robot's last message is an IKrcMessage.
 */
namespace BelneVel.KernelSystem
{
  using System;
  using System.Collections;

  using BelneVel.KernelSystem.Mada;
  using BelneVel.KernelSystem.Math;
  using BelneVel.KernelSystem.Contracts;

  internal class PositionTransformation : IPositionTransformation
  {
    private readonly IKernelSystem kernelSystem;
    private readonly IRobot robot;

    public PositionTransformation(string madaDirectory)
      : this(KernelSystemFactory.CreateKernelSystem(), madaDirectory)
    {
    }

    public PositionTransformation(IKernelSystem kernelSystem, string madaDirectory)
    {
      if (kernelSystem == null) { throw new ArgumentNullException("kernelSystem"); }

      this.kernelSystem = kernelSystem;
      this.robot = kernelSystem.CreateRobot();
      // CheckLicense runs outside the try block, so its exceptions reach the caller unwrapped.
      this.robot.CheckLicense("R12DevelopmentUser");
      
      ROBOT_RETURN_TYPE ret;
      try
      {
        // madaDirectory fills both the first and the last argument of the three-string overload.
        ret = this.robot.LoadMada(madaDirectory, "R12IgnoreXmlFiles", madaDirectory);
      }
      catch (Exception ex)
      {
        // Only the message is kept; the caught exception is not attached as the inner exception.
        throw new InvalidOperationException(ex.Message);
      }

      if (ret != ROBOT_RETURN_TYPE.OK)
      {
        throw new InvalidOperationException("Loading madas failed");
      }
    }

    public IRobot Robot
    {
      get { return this.robot; }
    }

    public ICartesianPosition CorrectStatusAndTurn(ICartesianPosition originalPosition, ICartesianPosition translatedPosition, IFrame toolFrame, IBaseFrame baseFrame)
    {
      // Tool and base are set on the shared robot before solving and are not restored afterwards.
      this.robot.SetTool(toolFrame);
      this.robot.SetBase(baseFrame.Base);
      var originalAxisPosition = this.robot.Backward(originalPosition, toolFrame, baseFrame);
      // Solving the translated pose relative to the original joint solution makes Forward produce
      // the returned pose, so the result is not the translated object passed in.
      var correctedAxisPosition = this.robot.Backward(translatedPosition, originalAxisPosition, toolFrame, baseFrame);
      var correctedCartesianPosition = this.robot.Forward(correctedAxisPosition);

      CopyExternalAxes(originalPosition, correctedCartesianPosition);

      return correctedCartesianPosition;
    }

    public ICartesianPosition TranslateInBase(ICartesianPosition position, IFrame translation, IFrame toolFrame, IBaseFrame baseFrame)
    {
      try
      {
        // Pre-multiplying applies the translation in base axes: a pure translation of 10 along X
        // moves the point 10 along base X, whatever the tool's orientation.
        var originalPosition = translation.Multiply(position.Position);
        var result = this.kernelSystem.CreatePosition(
          originalPosition.X,
          originalPosition.Y,
          originalPosition.Z,
          position.A,
          position.B,
          position.C,
          position.Status,
          position.Turn);
        // Assigning the full product frame carries its orientation into the result, since
        // CreatePosition above received only the translated X, Y, Z with the old A, B, C.
        result.Position = originalPosition;
        CopyExternalAxes(position, result);

        // Without both frames no robot call is made, and Status and Turn stay those of the input.
        if (toolFrame == null || baseFrame == null)
        {
          return result;
        }
        else
        {
          return this.CorrectStatusAndTurn(position, result, toolFrame, baseFrame);
        }
      }
      catch (Exception)
      {
        ArrayList messages = this.robot.GetAllMessages();

        if (messages.Count > 0)
        {
          // Only the last message is used, and only if it is an IKrcMessage; otherwise throw
          // rethrows the original exception with its stack trace kept.
          IKrcMessage message = messages[messages.Count - 1] as IKrcMessage;
          if (message != null)
          {
            throw new PositionTransformationException(message.KrcMsgNo, message.KrcMsgShortTxt);
          }
        }

        throw;
      }
    }

    /// <summary>
    /// Post-multiplies the translation, so it acts in the tool's own axes. Status and Turn are
    /// carried over.
    /// </summary>
    public ICartesianPosition TranslateInTool(ICartesianPosition position, IFrame translation, IFrame toolFrame, IBaseFrame baseFrame)
    {
      try
      {
        IFrame newPosition = position.Position.Multiply(translation);
        ICartesianPosition result = this.kernelSystem.CreatePosition(newPosition.X, newPosition.Y, newPosition.Z, newPosition.A, newPosition.B, newPosition.C, position.Status, position.Turn);

        CopyExternalAxes(position, result);

        if (toolFrame == null || baseFrame == null)
        {
          return result;
        }
        else
        {
          return this.CorrectStatusAndTurn(position, result, toolFrame, baseFrame);
        }
      }
      catch (Exception)
      {
        ArrayList messages = this.robot.GetAllMessages();

        if (messages.Count > 0)
        {
          IKrcMessage message = messages[messages.Count - 1] as IKrcMessage;
          if (message != null)
          {
            throw new PositionTransformationException(message.KrcMsgNo, message.KrcMsgShortTxt);
          }
        }

        throw;
      }
    }

    public ICartesianPosition TranslateInWorld(ICartesianPosition position, IFrame translation, IFrame toolFrame, IBaseFrame baseFrame)
    {
      try
      {
        ICartesianPosition result = position.Clone();
        IFrame baseFrameInv = baseFrame.Base.Clone();
        // Base times pose gives the pose in world axes, so the translation acts there before the
        // inverted base maps the result back.
        IFrame pose = baseFrameInv.Multiply(result.Position);
        IFrame newPosition = translation.Multiply(pose);
        // Invert must follow the Multiply above, which needs the base before inversion; it runs on
        // the clone, and baseFrame is needed even when toolFrame is null.
        baseFrameInv.Invert();

        IFrame newPositionBase = baseFrameInv.Multiply(newPosition);
        result.Position = newPositionBase;

        if (toolFrame == null)
        {
          return result;
        }
        else
        {
          return this.CorrectStatusAndTurn(position, result, toolFrame, baseFrame);
        }
      }
      catch (Exception)
      {
        ArrayList messages = this.robot.GetAllMessages();

        if (messages.Count > 0)
        {
          IKrcMessage message = messages[messages.Count - 1] as IKrcMessage;
          if (message != null)
          {
            throw new PositionTransformationException(message.KrcMsgNo, message.KrcMsgShortTxt);
          }
        }

        throw;
      }
    }

    private static void CopyExternalAxes(ICartesianPosition source, ICartesianPosition target)
    {
      target.E1 = source.E1;
      target.E2 = source.E2;
      target.E3 = source.E3;
      target.E4 = source.E4;
      target.E5 = source.E5;
      target.E6 = source.E6;
    }
  }
}
