/*
 * Tracks a processor-time budget for the current process while leaving out CPU time spent between
 * StartAnimation and StopAnimation. The static fields hold the total animation time and the start
 * of the animation in progress, shared by every instance. Each instance stores its start and end
 * on this adjusted clock. StartAnimation takes the _lock_StopAI writer lock and keeps it until
 * StopAnimation, so MilliSecondsRemaining blocks for as long as an animation runs. Because
 * ReaderWriterLock writer ownership belongs to a thread, each StartAnimation must be matched by
 * StopAnimation on the same thread.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Belmebex.GlobalUtil {

  public class ProcessorTimeRemaining {
    
    static private ReaderWriterLock _lock = new ReaderWriterLock();
    // StopAI heeft een speciaal lock-mechanisme, omdat het blokkeert totdat er op hardware 
    // events geanimeerd worden.
    static private ReaderWriterLock _lock_StopAI = new ReaderWriterLock();
    /// <summary>
    /// TimeSpan.Zero means no animation is currently running.
    /// </summary>
    static private TimeSpan         _startAnimation = TimeSpan.Zero;
    static private TimeSpan         _deltaAnimations = TimeSpan.Zero;
    private TimeSpan _start;
    private TimeSpan _end;
    
    
    public int MilliSecondsRemaining {
      get {
        _lock_StopAI.AcquireReaderLock(-1);

        try {
          TimeSpan deltaAnimations = GetDeltaAnimations();
          TimeSpan tsTotalTimeProcessed = Process.GetCurrentProcess().TotalProcessorTime - deltaAnimations;
          // With _end at 5000 ms, process time 4200 ms and 700 ms of animation, the adjusted time
          // is 3500 ms and 1500 is returned. Once the budget is spent, the result is negative.
          TimeSpan tsLeft = _end - tsTotalTimeProcessed;

          return ((int) tsLeft.TotalMilliseconds);
        }
        finally {
          _lock_StopAI.ReleaseReaderLock();
        }
      }
    }
    
    
    public ProcessorTimeRemaining(int milliSeconds) {
      TimeSpan deltaAnimations = GetDeltaAnimations();
      
      _start = Process.GetCurrentProcess().TotalProcessorTime - deltaAnimations;
      _end   = _start + TimeSpan.FromMilliseconds(milliSeconds);
    }
    
    
    public void AddTime(int milliSeconds) {
      _end += TimeSpan.FromMilliseconds(milliSeconds);
    }


    public void SubtractTime(int milliSeconds) {
      _end -= TimeSpan.FromMilliseconds(milliSeconds);
    }


    public static void StartAnimation() {
      // The locks are taken in the order _lock_StopAI then _lock, and StopAnimation releases them
      // in reverse order.
      _lock_StopAI.AcquireWriterLock(-1);
      _lock.AcquireWriterLock(-1);

      _startAnimation = Process.GetCurrentProcess().TotalProcessorTime;

      _lock.ReleaseWriterLock();
    }


    public static void StopAnimation() {
      _lock.AcquireWriterLock(-1);
      
      // A stop with no matching start adds nothing.
      if (_startAnimation != TimeSpan.Zero) {
        TimeSpan totalProcessorTime = Process.GetCurrentProcess().TotalProcessorTime;

        _deltaAnimations += totalProcessorTime - _startAnimation;
      }

      _startAnimation = TimeSpan.Zero;
      
      _lock.ReleaseWriterLock();
      
      _lock_StopAI.ReleaseWriterLock();
    }


    public static TimeSpan GetDeltaAnimations() {
      _lock.AcquireReaderLock(-1);

      TimeSpan dt = _deltaAnimations;

      // Includes the animation running at the moment, counted up to now.
      if (_startAnimation != TimeSpan.Zero) {
        TimeSpan totalProcessorTime = Process.GetCurrentProcess().TotalProcessorTime;

        dt += totalProcessorTime - _startAnimation;
      }

      _lock.ReleaseReaderLock();

      return (dt);
    }
    
    
  }
  
}
