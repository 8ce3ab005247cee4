# Builds the stand-ins (stubs/), the program (bin/) and the tests (tests/bin/); `make test` runs the
# tests under a virtual display.
STUBS = stubs/bin
NUNIT = $(firstword $(wildcard /usr/lib/mono/gac/nunit.framework/*/nunit.framework.dll))
export MONO_IOMAP = all

.PHONY: all stubs program tests test clean

all: program tests

stubs: $(STUBS)/libServiceBridgeDll.so $(STUBS)/libQpdCmp.so $(STUBS)/Interop.QPDCMPLib.dll $(STUBS)/Interop.ROMUPDATESVRLib.dll $(STUBS)/XpProgressBar.dll

# Mono finds an import of X.dll in libX.so; a file named X.dll would be handed to regsvr32 at start.
$(STUBS)/lib%.so: stubs/%.c
	mkdir -p $(STUBS)
	gcc -shared -fPIC -Wall -o $@ $<

$(STUBS)/Interop.%.dll: stubs/%.cs stubs/StandInPhone.cs
	mkdir -p $(STUBS)
	mcs -nologo -target:library -out:$@ $^

$(STUBS)/XpProgressBar.dll: stubs/XpProgressBar.cs
	mkdir -p $(STUBS)
	mcs -nologo -target:library -r:System.Drawing -r:System.Windows.Forms -out:$@ $<

program: stubs
	xbuild /nologo /verbosity:quiet src/SoftwareUpdateTool.csproj
	cp -n stubs/phone.txt bin/
	cp -rn stubs/images bin/

tests: program
	mkdir -p tests/bin
	cp bin/*.exe bin/*.dll bin/*.so bin/*.ini tests/bin/
	cp stubs/phone.txt tests/bin/
	cp -r stubs/images tests/bin/
	cp /usr/lib/nunit/nunit-console.exe /usr/lib/nunit/nunit-console.exe.config tests/bin/
	mcs -nologo -target:library -out:tests/bin/SoftwareUpdateTool.Tests.dll -r:$(NUNIT) \
		-r:System.Drawing -r:System.Windows.Forms -r:Mono.Posix -r:tests/bin/SoftwareUpdateTool.exe -r:tests/bin/XpProgressBar.dll tests/*.cs

# nunit-console runs from tests/bin, which the program takes as its tool folder.
test: tests
	cd tests/bin && timeout 1200 xvfb-run -a mono nunit-console.exe -nologo -noshadow SoftwareUpdateTool.Tests.dll

clean:
	rm -rf bin src/obj stubs/bin tests/bin
